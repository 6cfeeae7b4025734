using AldeLia;
using UnityEngine;

/// <summary>
/// Stage clear data manager. 스테이지 클리어 후 최초 클리어 여부와 별 등급을 판정한다.
/// </summary>
public class StageClearDataManager : SYTARABehaviour {

#region 싱글턴
    private static StageClearDataManager _instance;

    public static StageClearDataManager it
    {
        get
        {
            if (_instance == null)
            {
                _instance = SYTARACommon.CreateSingleton<StageClearDataManager>("(Singleton)StageClearDataManager"); 
            }

            return _instance;
        }
    }

#endregion

    /// <summary>
    /// Is first clear. 최초 클리어 여부와 경험치 획득을 위한 플래그
    /// </summary>
    /// <returns><c>true</c>, if first clear was ised, <c>false</c> otherwise.</returns>
    /// <param name="numStage">Number stage.</param>
    public bool IsFirstClear ( int numStage , bool eventStage = false ) {
        GameUserData userData = GameUserData.it;
        // In the first-clear test, a stage counts as first clear only when it is the user's last
        // (frontier) stage and its stored score is still 0. The normal and event lists each have
        // their own frontier.
        UserStage _us = userData.GetUserStageDataAt ( numStage , eventStage );
        
        if (!eventStage)
        {
            SYTARADebug.Log("[게임종료] 유저의 마지막 스테이지는 " + userData.lastStage.ToString() + "입니다 ");
            // Once any nonzero score has been stored for the frontier stage, later clears of it
            // are not first clears.
            if ( _us.numStage == userData.lastStage && _us.score == 0 ) {
                return true; // 최초 클리어
            }
                SYTARADebug.Log("[게임종료] 스테이지 " + userData.lastStage.ToString() + "는 최초 클리어가 아닙니다. ");
        }
        else
        {
            SYTARADebug.Log("[게임종료] 유저의 마지막 이벤트 스테이지는 " + userData.eventLastStage.ToString() + "입니다 ");
            if (_us.numStage == userData.eventLastStage && _us.score == 0)
            {
                return true; // 최초 클리어
            }
            SYTARADebug.Log("[게임종료] 이벤트 스테이지 " + userData.eventLastStage.ToString() + "는 최초 클리어가 아닙니다. ");
        }

        

        return false;
    }

    /// <summary>
    /// Calculates the star rank. 별 등급
    /// </summary>
    /// <returns>The star rank.</returns>
    /// <param name="inScore">In score.</param>
    /// <param name="data">Data.</param>
    public int CalcStarRank ( int inScore , GameStageData data ) {
        int star2 = data.star2;
        int star3 = data.star3;
        SYTARADebug.Log(string.Format("[게임종료] 랭킹 점수 별2: {0}, 별3: {1}", star2.ToString(), star3.ToString()));
        

        // The rank is taken from GameState.score, the live game score.
        int score_ = GameState.score;
        
        int rank = 1;
        // Thresholds are inclusive. With star2 1000 and star3 2000, a score of 999 gives 1, 1000
        // gives 2, and 2000 or more gives 3. The minimum is always 1, even for a score of 0.
        if ( score_ >= star2 && score_ < star3 ) {
            rank = 2;
        } else if ( score_ >= star3 ) {
            rank = 3;
        }
        SYTARADebug.Log(string.Format("[게임종료] 내 점수: {0}, 내 등급: {1}", score_.ToString(), rank.ToString()));
        

        return rank;
    }

}
