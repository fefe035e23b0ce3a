/// <summary>
/// Public references to the main view, main state machine, Director and Schedule.
/// </summary>
public class MainIniter : BaseIniter
{
    public MainView MainView;
    public MainFSM MainFSM;
    public Director MainDirector;
    public Schedule schedule;
}
