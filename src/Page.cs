// The menu page shown; None means in game with no menu.
public enum Page
{
	None,
	Connect,
	Classe,
	ValideClasse,
	Intro,
	MainMenu,
	Options,
	Credits,
	Update,
	Bonus,
	Network,
	GameStart,
	GameMenu,
	GameOptions,
	GameSocial,
	GameMission,
	ScoreBoard,
	QuitGame
}
