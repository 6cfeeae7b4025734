	/// create state
	public enum CreateState
	{
		/// <summary>
		/// Starts at 1, so default(CreateState) is 0, which has no named member.
		/// </summary>
		IDLE = 1,
		CREATE,
		DISABLE
	}
