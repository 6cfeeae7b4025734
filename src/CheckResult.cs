/// <summary>
/// Lists check outcomes with explicit values. IDLE is -1, so the default value of zero is
/// MATCH_BLOCK.
/// </summary>
public enum CheckResult
{
	IDLE			= -1,
	MATCH_BLOCK		= 0,
	MATCH_SHEEP		= 1,
	MATCH_CATTLE	= 2,
	MATCH_BLOCK_OPTION	= 3,
	MATCH_FAIL		= 4
}
