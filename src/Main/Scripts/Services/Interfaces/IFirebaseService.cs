/*
 * Declares Firebase-backed state: a token, ad counters, the signed-in FirebaseUser and database
 * references. It also chooses ad types and reads, writes and refreshes user data from a snapshot.
 */
using Assets.Core.AdService.Enums;
using Firebase.Auth;
using Firebase.Database;

namespace Assets.Main.Scripts.Services.Interfaces
{
  public interface IFirebaseService
  {
    string Token { get; set; }

    int ShownInterstitialCount { get; set; }

    int ShownRewardedAdCount { get; set; }

    /// <summary>
    /// GameOverInterstitialCount and InterstitialCount are read-only, and each is paired with a
    /// settable current counter.
    /// </summary>
    int GameOverInterstitialCount { get; }

    int CurrentGameOverInterstitialCount { get; set; }

    int InterstitialCount { get; }

    int CurrentInterstitialCount { get; set; }

    FirebaseUser User { get; set; }

    DatabaseReference DatabaseRoot { get; set; }

    DatabaseReference UserDatabase { get; set; }

    AdType CalculateGameOverAdType();

    AdType CalculateRewardedVideoAdType();

    void ReadUserData();

    void WriteUserData();

    void UpdateValuesFromFirebaseSnapshot(DataSnapshot snapshot);
  }
}
