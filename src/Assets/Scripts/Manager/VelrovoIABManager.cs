/// <summary>
/// Lazily created singleton that connects the in-app purchase client the charge shop uses.
/// </summary>
public class VelrovoIABManager {
	static VelrovoIABManager instance;
	public static VelrovoIABManager Instance {
		get {
			if(instance == null) {
				instance = new VelrovoIABManager();
			}
			return instance;
		}
	}

	public void Initialize() {
		UM_InAppPurchaseManager.Client.Connect();
	}
}
