/// <summary>
/// Contract for a social service: login, logout, loading scores and sending a score per game type.
/// </summary>
public interface SocialMiddlemanInterface
{
    // Methods

    void Init();
    bool IsLoggedIn();
    void LoadScores();
    void LogIn();
    void Logout();
    void SendScore(int score, GameDataContainer.GameType gt);
}
