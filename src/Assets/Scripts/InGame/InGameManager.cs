using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class InGameManager : MonoBehaviour {
	public GunBaseController mainPlayer;
	public InGameFlowState gameState = InGameFlowState.Ready;
	public GameObject stageObject;
	public Vector3 windDir;
	public int shotCount;
	public int hitCount;
	public int missCount;
	public int totalScore;
	public int totalBonus;
	float playTime;

	void Awake() {
		Common.InGmaeManager = this;
	}

	void Start() {
		StageData stage = Common.nowStageData;
		float dist = Random.Range(stage.distStart, stage.distEnd);
		stageObject = Instantiate(Common.ResourceLoad("Prefabs/Stage/" + stage.stagePrefName), mainPlayer.transform.position + new Vector3(0, 0, dist), Quaternion.identity) as GameObject;
		windDir = new Vector3(Random.Range(stage.windMin, stage.windMax), 0, 0);
		Debug.Log("Stage " + stage.stagePrefName + " dist: " + dist + " wind: " + windDir.x);
	}

	void Update() {
		// 제한 시간이 다 되면 총알이 남아도 끝
		if(Common.nowStageData.limitTime > 0 && gameState != InGameFlowState.GameOver && (playTime += Time.deltaTime) >= Common.nowStageData.limitTime) {
			Debug.Log("Time over: " + shotCount + " of " + Common.nowStageData.limitBullet + " shots");
			StartCoroutine(GameOver());
		}
	}

	public bool IsPossibleShot() {
		return gameState == InGameFlowState.Ready && shotCount < Common.nowStageData.limitBullet;
	}

	public bool IsLastShot() {
		return shotCount >= Common.nowStageData.limitBullet;
	}

	public IEnumerator SetGameState(InGameFlowState state) {
		gameState = state;
		yield break;
	}

	public void ReachedBullet(int score, GameObject bullet, int bonus = 0) {
		if(gameState == InGameFlowState.GameOver) {
			return;
		}
		if(score < 0) {
			missCount++;
			Debug.Log("Miss");
		} else {
			hitCount++;
			totalScore += score;
			Debug.Log("Hit score: " + score);
		}
		if(bonus > 0) {
			totalBonus += bonus;
			Debug.Log("Bonus: " + bonus);
		}
		StartCoroutine(NextShot());
	}

	IEnumerator NextShot() {
		if(IsLastShot()) {
			yield return StartCoroutine(GameOver());
			yield break;
		}
		yield return new WaitForSeconds(2f);
		mainPlayer.bulletFollowCamera.gameObject.SetActive(false);
		if(gameState != InGameFlowState.GameOver) {
			gameState = InGameFlowState.Ready;
		}
	}

	// 마지막 총알, 제한 시간: 점수는 경험치로, 보너스는 골드로 저장하고 로비로
	IEnumerator GameOver() {
		gameState = InGameFlowState.GameOver;
		yield return new WaitForSeconds(2f);
		Debug.Log("Game over score: " + totalScore + " hit: " + hitCount + " miss: " + missCount);
		Common.mainUserInfo.SetUserExpIsLevelUp(totalScore);
		Common.mainUserInfo.SetUserGold(totalBonus, "GameBonus");
		GameManager.Instance.showedInterstitialAdCount++;
		SceneManager.LoadSceneAsync("1_Lobby");
	}
}
