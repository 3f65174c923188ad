// 로비 진입시 열 메뉴
public class MoveOpenMenuManager {
	static MoveOpenMenuManager instance;
	public static MoveOpenMenuManager Instance {
		get {
			if(instance == null) {
				instance = new MoveOpenMenuManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Starts at Size, past the real menus, and Initialize puts it back there.
	/// </summary>
	public MainLobbyMenu moveMainLobbyMenu = MainLobbyMenu.Size;

	public void Initialize() {
		moveMainLobbyMenu = MainLobbyMenu.Size;
	}
}
