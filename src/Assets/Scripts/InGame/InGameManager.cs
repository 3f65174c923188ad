/*
 * Runs one shooting round. Start places the stage at a random distance and rolls a sideways wind,
 * bullets report through ReachedBullet, and the round ends on the last shot or when time runs out.
 * In AI multiplayer each report of the player's bullet fires one AI shot, and the AI bullet's own
 * report moves on to the next shot. GameOver turns score into experience and bonus into gold, then
 * loads the lobby. Common.nowStageData must be set before Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class InGameManager : MonoBehaviour {
	public GunBaseController mainPlayer;
	// 멀티 플레이의 상대 총 (맵에 있다)
	public GunBaseController rivalPlayer;
	public InGameFlowState gameState = InGameFlowState.Ready;
	public GameObject stageObject;
	public Vector3 windDir;
	public int shotCount;
	public int hitCount;
	public int missCount;
	public int totalScore;
	public int totalBonus;
	public int rivalScore;
	public GameObject rivalBullet;
	// 멀티 플레이는 이 라운드 수만큼 쏘면 끝난다.
	const int multiRoundCount = 5;
	float playTime;

	void Awake() {
		// Set before any Update runs, so the gun controller can reach this manager through Common.
		Common.InGmaeManager = this;
	}

	void Start() {
		StageData stage = Common.nowStageData;
		float dist = Random.Range(stage.distStart, stage.distEnd);
		stageObject = Instantiate(Common.ResourceLoad("Prefabs/Stage/" + stage.stagePrefName), mainPlayer.transform.position + new Vector3(0, 0, dist), Quaternion.identity) as GameObject;
		windDir = new Vector3(Random.Range(stage.windMin, stage.windMax), 0, 0);
		Debug.Log("Stage " + stage.stagePrefName + " dist: " + dist + " wind: " + windDir.x);
		// 네트워크 상대가 없으니 AI 가 상대를 한다 (싱글은 null)
		NetworkManager.Instance.rivalPlayer = MultiAIManager.Instance.isMultiAIStart ? rivalPlayer : null;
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
		// Example: with limitBullet 3, the gun raises shotCount before asking, so the third shot
		// is the last; multiplayer stops at 5.
		return shotCount >= (NetworkManager.Instance.rivalPlayer != null ? multiRoundCount : Common.nowStageData.limitBullet);
	}

	/// <summary>
	/// As an iterator, this changes gameState only when it is run, for example with StartCoroutine;
	/// a plain call does nothing.
	/// </summary>
	public IEnumerator SetGameState(InGameFlowState state) {
		gameState = state;
		yield break;
	}

	public void ReachedBullet(int score, GameObject bullet, int bonus = 0) {
		if(gameState == InGameFlowState.GameOver) {
			return;
		}
		if(bullet == rivalBullet) {
			// 상대 점수는 따로 두고, 상대 총알이 닿으면 라운드 끝
			rivalScore += score > 0 ? score : 0;
			Debug.Log("Rival score: " + score);
			StartCoroutine(NextShot());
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
		if(MultiAIManager.Instance.isMultiAIStart) {
			// 내 한 발 뒤에 상대가 한 발
			rivalBullet = MultiAIManager.Instance.Shot(rivalPlayer, stageObject.transform.FindChild("TargetBoard").position);
			return;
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
		// The time limit may have ended the game during the two-second wait.
		if(gameState != InGameFlowState.GameOver) {
			gameState = InGameFlowState.Ready;
		}
	}

	// 마지막 총알, 제한 시간, 멀티 라운드 끝: 점수는 경험치로, 보너스는 골드로 저장하고 로비로
	IEnumerator GameOver() {
		gameState = InGameFlowState.GameOver;
		yield return new WaitForSeconds(2f);
		if(NetworkManager.Instance.rivalPlayer != null) {
			Debug.Log("Multi result: you " + totalScore + " rival " + rivalScore + (totalScore > rivalScore ? " Win" : " Lose"));
		}
		Debug.Log("Game over score: " + totalScore + " hit: " + hitCount + " miss: " + missCount);
		Common.mainUserInfo.SetUserExpIsLevelUp(totalScore);
		Common.mainUserInfo.SetUserGold(totalBonus, "GameBonus");
		GameManager.Instance.showedInterstitialAdCount++;
		SceneManager.LoadSceneAsync("1_Lobby");
	}
}
