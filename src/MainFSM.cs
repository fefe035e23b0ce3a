/*
 * Main state machine reached as a mono singleton, starting in GameStartState with this object's
 * MainView.
 */
using UnityEngine;

public class MainFSM : QGameFSM, IMonoSingleton
{
    public static MainFSM Instance { get => QMonoSingleton<MainFSM>.Instance; }

    protected override System.Type DefaultState => typeof(GameStartState);

    protected override BaseView DefaultView => GetComponent<MainView>();

    public void OnSingletonInit()
    {
    }
}
