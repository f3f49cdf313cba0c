/// <summary>
/// Tutorial progress: not started, in one of three stages, or passed.
/// </summary>
public enum TutorialState
{
    NotStarted,
    OnInroadTutorial,
    OnAirTutorial,
    OnLandingTutorial,
    TutorialPassed
}
