/// <summary>
/// Message kinds; the first six count from 0 to 5, then SendInvite continues at 6.
/// </summary>
public enum EMsgType
{
	Plain,
	SendHeart,
	RequestHeart,
	Purchase,
	ShortMoney,
	Message,
	SendInvite = 6,
	SendBoast = 7,
	LineMsgBlocked = 8
}
