/// <summary>
/// Unset fields default to main (0); reordering shifts every stored value.
/// </summary>
public enum GameState {
    main, // we are in the main menu
    levelProgression, // we are in the level progression screen
    missionDescription, // we are in the mission description before a level
    play, // we are playing a level
    paused, // the mission is paused
    gameOver // the mission is finished
};
