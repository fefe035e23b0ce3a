using UnityEngine;

/// <summary>
/// Unlike the other states, this derives from MonoBehaviour, not BaseState.
/// </summary>
public class GameOverState : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
