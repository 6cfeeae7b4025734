/*
 * Extends ISnsData with token refresh, friend-state diffing over a string dictionary, and a
 * StartGrowthy call.
 */
using System.Collections.Generic;
public interface ILineSnsData : ISnsData
{
	void RefreshToken(Sns.Callback callback);

	bool GetFriendState(Dictionary<string, string> friendDict, out string[] added, out string[] removed);

	void StartGrowthy();
}
