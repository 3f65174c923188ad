using UnityEngine;

public class GunBaseController : MonoBehaviour {
	public FollowCamera bulletFollowCamera;

	protected void Start() {
		bulletFollowCamera.gameObject.SetActive(false);
	}

	protected void Update() {
		InGameManager manager = Common.InGmaeManager;
		if(!(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space)) || !manager.IsPossibleShot()) {
			return;
		}
		manager.shotCount++;
		BulletController controller = LoadBullet();
		// 총알의 바람 감소 능력만큼 바람을 줄인다.
		Vector3 wind = Vector3.MoveTowards(manager.windDir, Vector3.zero, Common.mainUserInfo.GetDecreaseWindPower());
		controller.ShotBullet(transform.forward, Common.mainUserInfo.GetAddBulletSpeed(), wind, manager.IsLastShot(), Vector3.zero);
		// 쏜 만큼 총의 내구도와 총알을 쓰고, 총알이 떨어지면 기본 총알로
		Common.mainUserInfo.UpdateEquipItem();
		Common.mainUserInfo.ChangeDefaltBullet();
	}

	// 총구에 총알을 만들고 따라갈 카메라를 넘긴다.
	public BulletController LoadBullet() {
		GameObject bullet = Instantiate(Common.ResourceLoad("Prefabs/InGame/Bullet"), transform.position, transform.rotation) as GameObject;
		BulletController controller = bullet.GetComponent<BulletController>();
		controller.bulletFollowCamera = bulletFollowCamera;
		return controller;
	}
}
