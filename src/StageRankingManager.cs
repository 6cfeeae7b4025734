/*
 * Builds per-stage friend rankings from the score cache in
 * ServerModel.Instance.friend_score_set_set, keeping only my own entry and known friends, sorted
 * best-first. SortByScore is the common exit of every list builder: it sorts descending and lifts
 * me above anyone with the same score. Other methods read my rank or score from that list, cut it
 * to the entries below me, pad it with two placeholder rows from stage star thresholds, or write
 * my new score into the cache. Event stages are looked up by adding
 * EventTreeMapManager.EVENT_STAGE_START_NUM to the stage number. The instance is reached through
 * the lazy singleton property, which yields null once the application has begun quitting.
 */
using UnityEngine;
using AldeLia;
using System.Collections.Generic;

/// <summary>
/// StageRankingManager.
/// </summary>
public class StageRankingManager : SYTARABehaviour {

	private static StageRankingManager _instance;
	//정상적으로 어플리케이션이 Quit 되었는지 판단하기 위한 플래그
	private static bool isShuttingDown = false;

	public static StageRankingManager it{
		get{
			// After OnApplicationQuit this returns null without creating an instance, so callers
			// must handle null during shutdown.
			if(isShuttingDown){ 
				return null; 
			}
			if(_instance == null)
				_instance = SYTARACommon.CreateSingleton<StageRankingManager>("(Singleton)" + "StageRankingManager");
			return _instance;
		}
	}
	//스크립트가 종료되면 발생한다.
	void OnApplicationQuit () {
		isShuttingDown = true;
	}



	/// <summary>
	/// Gets my ranking score tt stage.
	/// </summary>
	/// <returns>The my ranking score tt stage.</returns>
	/// <param name="numStage">Stage Number.</param>
	public int GetMyScoreAtStage(int numStage){
		// Both branches amount to passing GameState.isEventStage as the flag, as the two methods
		// below do.
		List<ServerData.FriendScore> allData;
		if(GameState.isEventStage){
			allData = GetRankingDataAtStage(numStage, true);
		}else{
			allData = GetRankingDataAtStage(numStage);
		}

		int myScore = -1;
		GameUserData gdata = GameUserData.it;
		for(int i = 0; i < allData.Count; i++){
			if(allData[i].user_id == gdata.userID.ToString()){
				if(!int.TryParse(allData[i].score, out myScore)){
					myScore = 0;
				}
				SYTARADebug.Log(string.Format("[RankingManager] 내 순위가 존재합니다 ID: {0} 등수:{1}", gdata.userID.ToString(), i.ToString()));
				break;
			}
		}
		return myScore;
	}

	public int GetMyRankAtStage(int numStage){
		List<ServerData.FriendScore> allData = GetRankingDataAtStage(numStage, GameState.isEventStage);
		// Zero-based position in the sorted list, -1 when absent; because SortByScore moves me
		// ahead of ties, a tie reports my better place.
		int myRank = -1;
		GameUserData gdata = GameUserData.it;
		for(int i = 0; i < allData.Count; i++){
			if(allData[i].user_id == gdata.userID.ToString()){
				myRank = i;
				SYTARADebug.Log(string.Format("[RankingManager] 내 순위가 존재합니다 ID: {0} 등수:{1}", gdata.userID.ToString(), i.ToString()));
				break;
			}
		}
		return myRank;
	}

	/// <summary>
	/// Returns the entries ranked below myRank, or null when there are none to show; myRank comes
	/// from the caller, while the list is rebuilt here.
	/// </summary>
	public List<ServerData.FriendScore> GetPassedFriendData(int numStage, int myRank){
		List<ServerData.FriendScore> allData = GetRankingDataAtStage(numStage, GameState.isEventStage);
		//값이 하나도 없을때
		if(allData.Count == 0){
			return null;
		}
		//값이 하나만 있는데, 내가 아닐때
		if(allData.Count==1){
			if(allData[0].user_id == GameUserData.it.userID.ToString()){
				return null;
			}
		}
		//내 등수가 젤 꼴찌일때
		if(myRank == allData.Count-1 || myRank == -1){
			return null;
		}
		//내 등수가 존재할때
		if(myRank>=0){
			// Drops me and everyone above me; with four entries and myRank 1, indices 0 and 1 go
			// and the former indices 2 and 3 remain.
			allData.RemoveRange(0, (myRank+1));
		}
		return allData;
	}

	public List<ServerData.FriendScore> GetDummyRankingData(int stageNum){
		// Exactly two placeholder rows, each with user_id "-99999" and dummy_index 0 or 1.
		int dummyNum = 2;
		List<ServerData.FriendScore> pList = new List<ServerData.FriendScore>();
		ServerData.FriendScore cScore;
		List<int> starScores = new List<int>();
		ServerStatic.StageData stageData = GetStageData(stageNum);
		if(stageData==null){
			for(int i = 1; i<=dummyNum; i++){
				starScores.Add(1000*i);
			}
		}else{
			// The two thresholds come from the stage's star_1_score and star_2_score; with no
			// stage data the scores are 1000 and 2000.
			starScores.Add(stageData.star_1_score);
			starScores.Add(stageData.star_2_score);
			// Starts at 2, so nothing is added while dummyNum is 2; it only fills in if more
			// placeholders are wanted.
			for(int i = starScores.Count; i<dummyNum; i++){
				starScores.Add(1000*(i+1));
			}
		}

		for(int i = 0; i < dummyNum; i++){
			cScore = new ServerData.FriendScore();
			cScore.score = starScores[i].ToString();
			cScore.user_id = (-99999).ToString();
			cScore.dummy_index = i;
			pList.Add(cScore);
		}

		return SortByScore(pList);
	}

	/// <summary>
	/// Matches on each entry's stage_number field, not on the dictionary key, and returns the first
	/// match or null.
	/// </summary>
	public ServerStatic.StageData GetStageData(int stageNum){
		ServerStatic.StageData stageData;
		List<int> allStageKeys = new List<int>(Statics.Instance.stage_data.Keys);
		for(int i = 0; i< allStageKeys.Count; i++){
			stageData = Statics.Instance.stage_data[allStageKeys[i]] ;
			if(stageData.stage_number==stageNum){
				return stageData;
			}
		}
		return null;
	}

	public ServerStatic.EventStageData GetEventStageData(int stageNum){
		ServerStatic.EventStageData stageData;
		List<int> allStageKeys = new List<int>(Statics.Instance.event_stage_data.Keys);
		for(int i = 0; i< allStageKeys.Count; i++){
			stageData = Statics.Instance.event_stage_data[allStageKeys[i]] ;
			if(stageData.stage_number==stageNum){
				return stageData;
			}
		}
		return null;
	}

	public List<ServerData.FriendScore> GetRankingDataWithDummyAtStage(int numStage, bool eventStage = false){
		List<ServerData.FriendScore> data = GetRankingDataAtStage(numStage, eventStage);
		// Placeholders are built from the unoffset stage number through GetStageData, whatever
		// eventStage says.
		List<ServerData.FriendScore> dummyData = GetDummyRankingData(numStage);
		for(int i = 0; i<dummyData.Count; i++){
			data.Add(dummyData[i]);
		}

		return SortByScore(data);
	}

	/// <summary>
	/// Gets the ranking data tt stage.
	/// </summary>
	/// <returns>The ranking data tt stage.</returns>
	/// <param name="numStage">Stage Number.</param>
	/// <param name="eventStage">If set to <c>true</c> is event stage.</param>
	public List<ServerData.FriendScore> GetRankingDataAtStage(int numStage, bool eventStage = false){
		List<ServerData.FriendScore> allData = new List<ServerData.FriendScore>();
		int start = 0;
		if(eventStage==true){
			start = EventTreeMapManager.EVENT_STAGE_START_NUM;
		}
		// Cache keys are the offset stage number as a string, so event stage 3 is read under (3 +
		// EVENT_STAGE_START_NUM).ToString().
		numStage += start;
		if(ServerModel.Instance.friend_score_set_set != null){
			if(ServerModel.Instance.friend_score_set_set.ContainsKey(numStage.ToString())){
				Dictionary<string, ServerData.FriendScore> scoreData = ServerModel.Instance.friend_score_set_set[numStage.ToString()];
				if(scoreData!=null){
					if(scoreData.Count>0){
						//점수 데이터 -> List<FriendScore>
						List<string> allPK = new List<string>(scoreData.Keys);
						for(int i = 0; i < allPK.Count; i++){
							//나 또는 친구일때
							if(Sns.Instance.userInfo.providerKey == allPK[i] || (Sns.Instance.appFriends.ContainsKey(allPK[i]) && ServerModel.Instance.GetFriendWithProviderKey(allPK[i])!=null && ServerModel.Instance.friend_set_by_user_id.ContainsKey(ServerModel.Instance.GetFriendWithProviderKey(allPK[i]).user_id))){
								ServerData.FriendScore fscore = scoreData[allPK[i]];
								// Rows with an empty score or user_id are skipped, which keeps
								// them away from the int.Parse calls in SortByScore.
								if(fscore.score.IsNullOrEmpty()==false && fscore.user_id.IsNullOrEmpty()==false){
									allData.Add(fscore);
								}
							}
						}
					}
				}
			}
		}
	
		// Any missing level of the cache yields an empty list rather than null.
		return SortByScore(allData);
	}

	/// <summary>
	/// 입력된 리스트를 점수로 정렬하기.
	/// </summary>
	/// <returns>The by score.</returns>
	/// <param name="inList">In list.</param>
	public List<ServerData.FriendScore> SortByScore(List<ServerData.FriendScore> inList){
		// Sorts the given list in place, best score first; a non-numeric score makes int.Parse
		// throw.
		inList.Sort((ServerData.FriendScore a, ServerData.FriendScore b)=>{
			int aValue = int.Parse(a.score);
			int bValue = int.Parse(b.score);
			if(aValue > bValue){
				return -1;
			}else if (aValue < bValue){
				return 1;
			}else{
				return 0;
			}
		});

		// Ties are found by comparing score strings; inner j is the first index holding my score.
		// Sorted [A 900, B 700, me 700, C 500] gives i=2, j=1, and the swap yields [A, me, B, C].
		int myIndex = -1;
		int eqIndex = -1;
		for(int i = 0; i<inList.Count; i++){
			// Every user_id, including the placeholder "-99999", must parse as an int.
			if(int.Parse(inList[i].user_id) == GameUserData.it.userID){
				for(int j = 0; j<inList.Count; j++){
					if(inList[j].score == inList[i].score){
						myIndex = i;
						eqIndex = j;
						break;
					}
				}
			}
		}
		//내가 동점자일때 위로 끌어올리기
		if(myIndex!=-1 && eqIndex!=-1 && myIndex != eqIndex){
			inList = Swap(inList, myIndex, eqIndex);
		}
		return inList;
	}

	/// <summary>
	/// 캐시 매니저에 메모리된 스코어 점수에 내 점수를 입력시키기
	/// </summary>
	/// <param name="numStage">Stage Number.</param>
	/// <param name="inScore">In score.</param>
	/// <param name="eventStage">If set to <c>true</c> is event stage.</param>
	public void InsertMyScoreAtStage(int numStage, int inScore, bool eventStage = false){
		bool isAleadyMyScore = false;
		GameUserData gdata = GameUserData.it;
		int start = 0;
		if(eventStage==true){
			start = EventTreeMapManager.EVENT_STAGE_START_NUM;
		}
		numStage += start;
		// Only stages already in the cache are updated; no new stage entry is created here.
		if(ServerModel.Instance.friend_score_set_set != null && ServerModel.Instance.friend_score_set_set.ContainsKey(numStage.ToString())){
			Dictionary<string, ServerData.FriendScore> scoreData = ServerModel.Instance.friend_score_set_set[numStage.ToString()];
			List<string> allPK = new List<string>(scoreData.Keys);
			for(int i = 0; i < allPK.Count; i++){
				ServerData.FriendScore fscore = scoreData[allPK[i]];
				if(fscore.user_id == gdata.userID.ToString()){
					// An existing entry of mine only ever goes up; a lower or equal score leaves
					// it unchanged.
					if(inScore > int.Parse(fscore.score)){
						fscore.score = inScore.ToString();
					}
					isAleadyMyScore = true;
				}
			}
			if(isAleadyMyScore == false && string.IsNullOrEmpty(Sns.Instance.userInfo.userId) == false){
				ServerData.FriendScore myScore = new ServerData.FriendScore();
				myScore.user_id = gdata.userID.ToString();
				myScore.score = inScore.ToString();
				ServerModel.Instance.friend_score_set_set[numStage.ToString()].Add(Sns.Instance.userInfo.providerKey, myScore);
			}
		}
	}

	public List<string> GetFriendIdsAtStage(int numStage, bool eventStage = false , bool isIncludeBlock = false ){
		ServerData.FriendStage friendStage;
		List<string> allFriendId = new List<string>();
		List<string> allpk = new List<string>(ServerModel.Instance.friend_stage_set.Keys);
		int start = 0;
		if(eventStage==true){
			start = EventTreeMapManager.EVENT_STAGE_START_NUM;
		}
		numStage+=start;

		for(int i = 0; i< allpk.Count; i++){
			friendStage = ServerModel.Instance.friend_stage_set[allpk[i]];
			//같은 스테이지 자다인 친구면
			if(int.Parse(friendStage.current_stage) == numStage && friendStage.user_id != ServerModel.Instance.line_user_info.id){
				// With isIncludeBlock every match is returned; otherwise only ids with a non-null
				// entry in friend_set_by_user_id.
				if(isIncludeBlock){
					allFriendId.Add(friendStage.user_id);
				}else{
					if(ServerModel.Instance.friend_set_by_user_id.ContainsKey(friendStage.user_id)){
						ServerData.LineFriend lineFriend = ServerModel.Instance.friend_set_by_user_id[friendStage.user_id];
						if(lineFriend!=null){
							allFriendId.Add(friendStage.user_id);
						}
					}
				}
			}
		}

		return allFriendId;
	}
	/// <summary>
	/// Swaps in place and returns the same list instance.
	/// </summary>
	private List<ServerData.FriendScore> Swap(List<ServerData.FriendScore> list , int indexA , int indexB){

		ServerData.FriendScore temp = list[indexA];

		list[indexA] = list[indexB];

		list[indexB] = temp;

		return list;
	}
	
		
	}
