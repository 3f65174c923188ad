public class MultiAIManager {
	static MultiAIManager instance;
	public static MultiAIManager Instance {
		get {
			if(instance == null) {
				instance = new MultiAIManager();
			}
			return instance;
		}
	}

	public bool isMultiAIStart = false;

	public void Initialize() {
		isMultiAIStart = false;
	}
}
