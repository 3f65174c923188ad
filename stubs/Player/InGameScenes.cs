// The in-game part of the player: map scenes, stage target boards and the bullet.
using UnityEngine;

public static partial class Scenes {
	static void RegisterInGame() {
		foreach(string map in new[] { "InDoorStadiumMap", "OutDoorStadiumMap", "NightCityMap" }) {
			Engine.RegisterScene(map, BuildMap);
		}
		foreach(string stage in new[] { "Stage_1", "Stage_2", "Stage_3", "Stage_TimeRace_0", "Stage_TimeRace_1", "Stage_Mini", "Stage_Multi_1", "Stage_Multi_2", "Stage_Multi_3" }) {
			Engine.RegisterPrefab("Prefabs/Stage/" + stage, () => BuildStage(stage));
		}
		Engine.RegisterPrefab("Prefabs/InGame/Bullet", BuildBullet);
	}

	// Gun at the origin looking along +z; the rival's 6 to the right, disabled so the fire key leaves it.
	static void BuildMap() {
		InGameManager manager = new GameObject("InGameManager").AddComponent<InGameManager>();
		manager.mainPlayer = Gun("");
		manager.rivalPlayer = Gun("Rival");
		manager.rivalPlayer.transform.position = new Vector3(6, 0, 0);
		manager.rivalPlayer.enabled = false;
	}

	static GunBaseController Gun(string who) {
		GunBaseController gun = new GameObject(who + "Gun").AddComponent<AssertGunController>();
		gun.bulletFollowCamera = new GameObject(who + "BulletFollowCamera").AddComponent<FollowCamera>();
		return gun;
	}

	static GameObject Child(string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	// A collider named by its score, tagged ScoreHitPoint unless a wall.
	static GameObject Box(string name, Transform parent, Vector3 localPosition, Vector3 size, bool score = true) {
		GameObject go = Child(name, parent, localPosition);
		go.AddComponent<BoxCollider>().size = size;
		if(score) {
			go.tag = "ScoreHitPoint";
		}
		return go;
	}

	static TargetBoardContatiner Target(string name, Transform parent, Vector3 localPosition) {
		GameObject go = Child(name, parent, localPosition);
		go.AddComponent<TargetBoardBase>();
		return go.AddComponent<TargetBoardContatiner>();
	}

	// Board rings: the inner ones stand in front, so the ray meets them first.
	static Transform Board(string name, Transform root, Vector3 at) {
		Transform board = Target(name, root, at).transform;
		Box("10", board, new Vector3(0, 0, -0.2f), new Vector3(0.4f, 0.4f, 0.1f));
		Box("8", board, new Vector3(0, 0, -0.1f), new Vector3(1, 1, 0.1f));
		Box("5", board, Vector3.zero, new Vector3(2, 2, 0.1f));
		return board;
	}

	// Multi stages hold their board at a distance, the rival's 6 to the right of it.
	static GameObject BuildStage(string stage) {
		GameObject root = new GameObject(stage);
		Vector3 at = stage.StartsWith("Stage_Multi") ? new Vector3(0, 0, 50) : Vector3.zero;
		Transform board = Board("TargetBoard", root.transform, at);
		Box("Wall", root.transform, at + new Vector3(0, 0, 1), new Vector3(60, 40, 0.2f), false);
		if(at.z > 0) {
			Board("RivalTargetBoard", root.transform, at + new Vector3(6, 0, 0));
		}
		if(stage == "Stage_2") {
			TargetBoardContatiner weak = Target("WeakTarget", root.transform, new Vector3(0, 0, -0.4f));
			weak.isWeakTarget = true;
			Box("2", weak.transform, Vector3.zero, new Vector3(0.6f, 0.6f, 0.1f));
		} else if(stage == "Stage_3") {
			Box("100", board, new Vector3(0.6f, 0.6f, -0.5f), new Vector3(0.3f, 0.3f, 0.1f)).layer = LayerMask.NameToLayer("BonusGold");
		}
		return root;
	}

	static GameObject BuildBullet() {
		GameObject go = new GameObject("Bullet");
		go.AddComponent<Rigidbody>();
		BulletController bullet = go.AddComponent<BulletController>();
		bullet.bulletObject = Child("BulletObject", go.transform, Vector3.zero);
		return go;
	}
}
