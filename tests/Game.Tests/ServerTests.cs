using System;
using SimpleJSON;
using Xunit;

/// <summary>Calls through Server.Instance reach the stand-in server and fill ServerModel.</summary>
public class ServerTests : Game
{
	private static JSONClass Items(string id, string count)
	{
		JSONClass set = new JSONClass();
		set.Add(id, count);
		return set;
	}

	[Fact]
	public void AnErrorReplyCallsBackFalse()
	{
		InitUser();
		ServerModel model = ServerModel.Instance;
		// Using an item the user does not have: the server answers with an error.
		Assert.False(Call(() => Server.Instance.lineItem_use(Done, 0, Items("11", "1"))));
		Assert.Equal(10001, model.latestErrorCode);
		Assert.NotNull(model.error);
	}

	[Fact]
	public void BatchedCallsAreSentTogetherByLineBatch()
	{
		InitUser();
		ServerModel model = ServerModel.Instance;

		bool sent = false;
		JSONClass batch = new JSONClass();
		// Passing true only builds each request. Neither callback runs and the model stays as it
		// was until lineBatch sends both together.
		batch.Add(Server.Instance.lineItem_add(ok => sent = true, Items("11", "3"), true).PublishToJsonClass());
		batch.Add(Server.Instance.lineUserAttr_sync_coin_only(ok => sent = true, 700, null, true).PublishToJsonClass());
		Until(() => sent, 1);
		Assert.False(sent);
		Assert.False(model.line_item_set.ContainsKey("11"));
		// Still the coin count from before the batch. It becomes 700 only once lineBatch is sent.
		Assert.Equal(1000, model.line_user_attr.GetCoin());

		Assert.True(Call(() => Server.Instance.lineBatch(Done, batch)));
		Assert.Equal("3", model.line_item_set["11"].count);
		Assert.Equal(700, model.line_user_attr.GetCoin());
	}
}
