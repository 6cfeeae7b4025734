/*
 * Plain record holding current_stage and current_episode as strings.
 */
namespace ServerData
{
	public class ExistStage
	{
		public string current_stage;
		public string current_episode;
		public ExistStage(){}
	}
}
