using UnityEngine;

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

	// AI 상대의 한 발: 과녁 가운데 근처로 강제 비행 (ShotBullet 이 상대 과녁으로 6 옮긴다)
	public GameObject Shot(GunBaseController rival, Vector3 boardPosition) {
		BulletController bullet = rival.LoadBullet();
		bullet.ShotBullet(rival.transform.forward, 0, Vector3.zero, false, boardPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), -0.5f));
		return bullet.gameObject;
	}
}
