namespace Cashplay {
	/// <summary>
	/// Represents a result of a game.
	/// </summary>
	public enum GameResult {
		/// <summary>
		/// If your client gets this game result, that means that you have lost the game.
		/// </summary>
		Lose,
		/// <summary>
		/// If your client gets this game result, that means that you have won the game.
		/// </summary>
		Win,
		/// <summary>
		/// If your client gets this game result, that means that the game ended in a draw.
		/// </summary>
		Draw,
		/// <summary>
		/// If your client gets this game result, that means that the game ended and there is at least one player who hasn't yet submitted his/her result.
		/// </summary>
		WaitingForOpponents,
		/// <summary>
		/// If your client gets this game result, that means that you have just surpassed your best global score.
		/// </summary>
		BestGlobalScore,
		/// <summary>
		/// If your client gets this game result, that means that you have a private score counter for this game, and you have just surpassed
		/// your best private score.
		/// </summary>
		BestPrivateScore,
		/// <summary>
		/// If your client gets this game result, that means that you have a private score counter for this game, and you have just failed to surpass
		/// your best private score.
		/// </summary>
		NotBestPrivateScore,
		/// <summary>
		/// If your client gets this game result, that means that the game was redirected to the Cashplay UI.
		/// </summary>
		RedirectedToCashplayUi
	};

	/// <summary>
	/// Represents an error that occurred during Cashplay call.
	/// </summary>
	public enum ErrorCode {
		/// <summary>
		/// None is 0, the default, so an unassigned ErrorCode reads as no error.
		/// </summary>
		None,
		UnknownError,
		NetworkError,
		LocationUnavailable,
		LocationDenied,
		ConfigError,
		NotInGame,
		AlreadyInGame,
		CanNotProlongGame,
		FunGameNotConfigured,
		NotEnoughFunds,
		/// <summary>
		/// Values are implicit and follow declaration order. Add new codes after this one, since
		/// inserting earlier shifts every later value and breaks any stored or exchanged numbers.
		/// </summary>
		DroppedForInactivity
	}
}
