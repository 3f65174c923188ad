/*
 * Plays the map scenes through input and time. Each test enters a stage or mode from the lobby,
 * fires with the mouse, waits for the bullet to fly and then reads scores, hit and miss counts,
 * bullet holes and saved user data, expecting no engine errors. Enter sets the wind to zero so
 * shots land where they are aimed unless a test sets a wind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InGameTests : GameTest {
	/// <summary>
	/// Waiting one second after entering lets the map scene load before the InGameManager is looked
	/// up.
	/// </summary>
	InGameManager Enter(int stage) { StartToLobby().OnEnterStage(GameDataBase.GetInstance().stageDatase[stage]); Engine.Run(1); InGameManager m = Find<InGameManager>(); m.windDir = Vector3.zero; return m; }

	/// <summary>
	/// Matches by name prefix so spawned objects with suffixes are found; returns null when no
	/// object matches.
	/// </summary>
	static GameObject Named(string name) => Engine.Objects.FirstOrDefault(g => g.name.StartsWith(name));

	static void Fire(float seconds = 4) { Press(KeyCode.Mouse0); Engine.Run(seconds); }

	[Fact]
	public void EnteredStageShotsFlyWithTheWindScoreOnTheBoardAndTheLastSavesTheScoreAsExpInTheLobby() {
		InGameManager m = Enter(0);
		Assert.Equal("InDoorStadiumMap", Engine.SceneName);
		TargetBoardBase board = Named("TargetBoard").GetComponent<TargetBoardBase>();
		// A sideways wind of 6 moves the impact right, putting the hole's x between 0.2 and 0.5
		// and scoring 8 instead of the 10 scored with no wind.
		m.windDir = new Vector3(6, 0, 0);
		Fire();
		Assert.Equal(8, board.lastDamagedScore);
		Assert.Equal(8, m.totalScore);
		GameObject hole = Named("default_bullethole_");
		Assert.Same(board.transform, hole.transform.parent);
		Assert.InRange(hole.transform.position.x, 0.2f, 0.5f);
		Assert.NotNull(Named("BulletHit_Brick"));
		m.windDir = Vector3.zero;
		Fire();
		Assert.Equal(10, board.lastDamagedScore);
		// Fifty seconds do not end the stage, and 15 more take it back to the lobby; the total of
		// 28 is 8 + 10 + 10 over 3 hits.
		Fire(50);
		Assert.Equal("InDoorStadiumMap", Engine.SceneName);
		Engine.Run(15);
		Assert.Equal("1_Lobby", Engine.SceneName);
		Assert.Equal(28, m.totalScore);
		Assert.Equal(3, m.hitCount);
		Assert.Equal(1, GameManager.Instance.showedInterstitialAdCount);
		Assert.Contains("UserExpLabel: 28/100", Screen);
		// Reloading the save shows the score was stored as experience.
		new UserInfo().LoadData();
		Assert.Equal(28, (int)Common.mainUserInfo.expValue);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShotIntoTheWallBehindTheBoardIsAMissAndNoShotWhileABulletFlies() {
		InGameManager m = Enter(0);
		m.mainPlayer.transform.position = new Vector3(5, 0, 0);
		// The first press fires, and the press inside Fire comes while that bullet is in flight,
		// so only one shot is counted.
		Press(KeyCode.Mouse0);
		Fire();
		Assert.Equal(1, m.shotCount);
		Assert.Equal(1, m.missCount);
		Assert.Equal(0, m.hitCount + m.totalScore + Named("TargetBoard").GetComponent<TargetBoardBase>().totalDamaged);
		Assert.Null(Named("default_bullethole_"));
		Assert.Equal(InGameFlowState.Ready, m.gameState);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WeakTargetIsPassedThroughToTheBoardBehindAndBothScoresCount() {
		InGameManager m = Enter(1);
		Fire();
		// One shot hits both targets: the weak target reports 2 and the board behind it 12, the
		// total is 12, and it counts as a single hit leaving two holes.
		Assert.Equal(2, Named("WeakTarget").GetComponent<TargetBoardBase>().lastDamagedScore);
		Assert.Equal(12, Named("TargetBoard").GetComponent<TargetBoardBase>().lastDamagedScore);
		Assert.Equal(12, m.totalScore);
		Assert.Equal(1, m.hitCount);
		Assert.Equal(2, Engine.Objects.Count(g => g.name.StartsWith("default_bullethole_")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BonusKeyIsKeptOutOfTheScoreAndReportedAsTheBonusPaidAsGold() {
		InGameManager m = Enter(2);
		// At (0.6, 0.6) the shot hits the bonus key, giving 100 bonus, no score and still one hit.
		m.mainPlayer.transform.position = new Vector3(0.6f, 0.6f, 0);
		Fire(5);
		Assert.Equal(100, m.totalBonus);
		Assert.Equal(0, m.totalScore);
		Assert.Equal(1, m.hitCount);
		for(int i = 0; i < 3; i++) Fire(5);
		// The fifth shot ends the stage, and the bonuses are paid as 500 gold from a start of
		// zero.
		Fire(70);
		Assert.Equal(500, (int)Common.mainUserInfo.gold);
		Assert.Contains("GoldLabel: 500", Screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MultiRivalFiresByForcedFlightOntoItsOwnBoardAfterEachShotAndTheRoundsEndInTheMultiTab() {
		StartToLobby().OnStartMultiGame(GamePlayMode.Multi_1);
		Engine.Run(1);
		InGameManager m = Find<InGameManager>();
		TargetBoardBase board = Named("TargetBoard").GetComponent<TargetBoardBase>(), rival = Named("RivalTargetBoard").GetComponent<TargetBoardBase>();
		Fire(1.5f);
		// 1.5 seconds after the player's shot, the rival's bullet is in flight; 2.5 more seconds
		// let it land.
		BulletController bullet = m.rivalBullet.GetComponent<BulletController>();
		Engine.Run(2.5f);
		Transform hole = Engine.Objects.Single(g => g.transform.parent == rival.transform && g.name.StartsWith("default_bullethole_")).transform;
		Assert.Equal((bullet.lastHitPosition.x, bullet.lastHitPosition.y), (hole.position.x, hole.position.y));
		Assert.InRange(hole.position.x, 5, 7);
		Assert.InRange(m.rivalScore, 5, 10);
		for(int i = 0; i < 3; i++) Fire();
		Fire(70);
		// There are five shots in all, and each board's damage total equals the score of the side
		// that fires at it.
		Assert.Equal((5, m.totalScore, m.rivalScore), (m.shotCount, board.totalDamaged, rival.totalDamaged));
		Assert.Equal("1_Lobby", Engine.SceneName);
		Assert.Equal(SelectedLobbyType.Multi, Find<MainLobbyController>().selectedLobbyType);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ForcedFlightOntoAScorePointOutsideATargetContainerStillScores() {
		StartToLobby().OnStartMultiGame(GamePlayMode.Multi_1);
		Engine.Run(1);
		InGameManager m = Find<InGameManager>();
		// Even with the container component removed, the forced flight still scores from the score
		// point it lands on.
		Object.Destroy(Named("RivalTargetBoard").GetComponent<TargetBoardContatiner>());
		Fire();
		Assert.InRange(m.rivalScore, 5, 10);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MiniGameEndsAtItsTimeLimitWithBulletsLeft() {
		StartToLobby().OnStartMiniGame();
		// At 28 seconds no shot has been fired and the game still waits; by 33 seconds the time
		// limit has ended it.
		Engine.Run(28);
		InGameManager m = Find<InGameManager>();
		Assert.Equal(InGameFlowState.Ready, m.gameState);
		Engine.Run(5);
		Assert.Equal("1_Lobby", Engine.SceneName);
		Assert.Equal(0, m.shotCount);
		Assert.Empty(Engine.Errors);
	}
}
