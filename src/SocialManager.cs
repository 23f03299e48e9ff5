/*
 * Connects the game to Google Play Games through Unity's Social API. Awake activates the platform
 * and signs the player in; after a successful sign-in it loads achievements and records whether
 * the swish and god achievements are still incomplete, which ReportSwipe and ReportReplay check
 * before reporting. Scores go to one of three leaderboards chosen by index, and score and combo
 * achievements are unlocked at fixed thresholds with full progress of 100.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.OurUtils;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.BasicApi.Events;

public class SocialManager : MonoBehaviour
{
    string LB_Skystrike;
    string LB_Ena;
    string LB_Momentum;

    string swishAchiveKey;
    /// <summary>
    /// Both flags stay false unless the post-sign-in load finds the achievement incomplete, so
    /// nothing is reported before then, on failed sign-in, or if the achievement is missing from
    /// the list.
    /// </summary>
    bool isNotGetSwish = false;

    string replayAchiveKey;
    bool isNotGetReplay = false;

	void Awake()
    {
        LB_Skystrike = GPGSIds.leaderboard_torrovo__skystrike;
        LB_Ena = GPGSIds.leaderboard_torrovo__ena;
        LB_Momentum = GPGSIds.leaderboard_torrovo__momentum;

        swishAchiveKey = GPGSIds.achievement_swish;
        replayAchiveKey = GPGSIds.achievement_god;
        
        // Activation comes before Authenticate so that Social calls are routed to Google Play
        // Games.
        GooglePlayGames.PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                // Sign-in and the load are both asynchronous, so the flags change only later, when
                // these callbacks run.
                Social.LoadAchievements( achievements => {
                    if (achievements.Length > 0)
                        foreach(IAchievement a in achievements)
                        {
                            if (a.id == swishAchiveKey)
                            {
                                isNotGetSwish = !a.completed;
                            }
                            else if (a.id == replayAchiveKey)
                            {
                                isNotGetReplay = !a.completed;
                            }
                        }
                });
            }
        });
    }
    
	public void OnShowLeaderBoard()
	{
        Social.ShowLeaderboardUI();
    }
	public void OnShowAchivements()
	{
        Social.ShowAchievementsUI();
    }

    public void ReportScore(int score, int LB_id)
    {
        string leaderboard = string.Empty;
        // LB_id 0, 1 and 2 pick Skystrike, Ena and Momentum; any other value leaves the ID empty,
        // and the empty ID is still passed to ReportScore.
        switch (LB_id)
        {
            case 0:
                leaderboard = LB_Skystrike;
                break;
            case 1:
                leaderboard = LB_Ena;
                break;
            case 2:
                leaderboard = LB_Momentum;
                break;
        }
        Social.ReportScore(score, leaderboard, (bool obj) =>
        {
        });
    }

	public void ReportAchive(int score)
	{
        // Only the highest threshold reached is reported. For example, a score of 700 unlocks 666
        // but not 360, 260 or 60, and a score below 60 sends nothing.
        if(score >= 1060)
        {
            Social.ReportProgress(GPGSIds.achievement_1060_score, 100, (bool success) => {
             
            });
        }
        else if (score >= 960)
        {
            Social.ReportProgress(GPGSIds.achievement_960_score, 100, (bool success) => {
            
            });
        }
        else if (score >= 666)
        {
            Social.ReportProgress(GPGSIds.achievement_666_score, 100, (bool success) => {
            });
        }
        else if (score >= 360)
        {
            Social.ReportProgress(GPGSIds.achievement_360_score, 100, (bool success) => {
            });
        }
        else if (score >= 260)
        {
            Social.ReportProgress(GPGSIds.achievement_260_score, 100, (bool success) => {
            });
        }
        else if (score >= 60)
        {
            Social.ReportProgress(GPGSIds.achievement_60_score, 100, (bool success) => {
            });
        }
    }

    public void ReportCombo(int comboNum)
    {
        // As with scores, only the higher threshold reached is sent, and a combo below 150 sends
        // nothing.
        if (comboNum >= 200)
        {
            Social.ReportProgress(GPGSIds.achievement_200_combo, 100, (bool success) => {
              
            });
        }
        else if (comboNum >= 150)
        {
            Social.ReportProgress(GPGSIds.achievement_150_combo, 100, (bool success) => {
              
            });
        }
    }

    public void ReportSwipe()
    {
        // The flag is not cleared after reporting, so every call while it is true reports again.
        if (isNotGetSwish)
        {
            Social.ReportProgress(GPGSIds.achievement_swish, 100, (bool success) => {
                
            });
        }
    }

    public void ReportReplay()
    {
        if (isNotGetReplay)
        {
            Social.ReportProgress(GPGSIds.achievement_god, 100, (bool success) => {
               
            });
        }
    }
}
