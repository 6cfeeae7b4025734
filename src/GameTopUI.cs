/*
 * Shows the stage number, stars, mission, score and turns remaining at the top of the game screen.
 * Init reads the selected stage's data and sets up the child widgets once. Update then polls
 * GameState.score and the turnLeft property each frame and rewrites the texts only when they
 * change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTopUI : SYTARABehaviour
{
    private const int ALERT_TURN = 3;
    //----------------------------------------------
    // 인스펙터 (Inspector)

    // 스테이지 정보 UI
    [SerializeField]
    private Image imgFreeMove = null;

    // 스테이지 정보 UI
    [SerializeField]
    public Text txtScore = null;

    [SerializeField]
    public Text txtStage = null;

    [SerializeField]
    public StageStar stageStar1 = null;

    [SerializeField]
    public StageStar stageStar2 = null;

    [SerializeField]
    public StageStar stageStar3 = null;

    [SerializeField]
    public Text txtTurnLeft = null;

    [SerializeField]
    public MissionInfo missionInfo = null;

    public int comboCount;
    
    private GameController controller;
    private GameStageData curStageData;
    private List<Block> displayingBlocks;

    private List<GameObject> blockCountObjects = new List<GameObject>();
    private int lastUpdatedScore;

    //----------------------------------------------
    public int turnLeft { get; set; }

    //----------------------------------------------
    public void Init( GameController controller )
    {
        GameUserData userData = GameUserData.it;
        UserStage userStage = userData.GetUserStageDataAt( GameState.selectStage, GameState.isEventStage );
        GameStageData gameStageData = DataManager.it.GetCurrentModeStage( GameState.selectStage );
        // Without stage data, Init stops before storing the controller or touching any widget.
        if ( gameStageData == null )
        {
            return ;
        }

        this.controller = controller;

        turnLeft = GameState.remainTurn;
        txtScore.text    = "0";

        turnLeft = GameState.remainTurn;

        // Stages at or below 0 fall back to 1 for curStageData, while the stars use the unadjusted
        // lookup.
        int selectStage = ( GameState.selectStage > 0 ) ? GameState.selectStage : 1;
        curStageData = DataManager.it.GetCurrentModeStage( selectStage );

        missionInfo.Init();

        stageStar1.Init( gameStageData );
        stageStar2.Init( gameStageData );
        stageStar3.Init( gameStageData );
        txtStage.text = GameState.selectStage.ToString();

        // Stage 1 outside event mode has free moves, so the free-move image replaces the turn
        // counter.
        bool isFreeMove = ( GameState.selectStage == 1 && !GameState.isEventStage );

        imgFreeMove.gameObject.SetActive( isFreeMove );
        txtTurnLeft.gameObject.SetActive( !isFreeMove );
    }

    //----------------------------------------------
    private void Update()
    {
        // Reformats only when the score differs from the last seen value; lastUpdatedScore starts
        // at 0, which matches the "0" that Init writes.
        if ( txtScore != null && lastUpdatedScore != GameState.score )
        {
            lastUpdatedScore = GameState.score;
            if ( lastUpdatedScore > 99999 )
            {
                lastUpdatedScore = 99999;
            }
            // Thousands grouping: 12345 becomes "12,345", and this pattern formats 0 as an empty
            // string.
            txtScore.text = string.Format( "{0:#,#}", GameState.score );
        }

        // Parses the shown text back to compare it, so the label must hold a plain integer.
        if ( int.Parse( txtTurnLeft.text ) == turnLeft )
            return ;

        txtTurnLeft.text = turnLeft.ToString();
    }
}
