/*
 * Match and result state enums, plus a Position struct holding four Unity Vector3 points and an
 * int count.
 */
using UnityEngine;
public enum MatchType
{
	IDLE,
	EXCEPT_TYPE,
	INCLUDE_OPTION
}
public enum ResultType
{
	IDLE,
	CLEAR,
	FAIL,
	GIVE_UP,
	EXIT
}
public struct Position
{
	public int noc;

	public Vector3 pos1;

	public Vector3 pos2;

	public Vector3 pos3;

	public Vector3 pos4;
}
