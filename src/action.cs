/// <summary>
/// Callback without arguments, run by QSchedule tasks and the Invoke extensions.
/// </summary>
public delegate void action();
