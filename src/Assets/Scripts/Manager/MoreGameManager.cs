/*
 * Initialize is a coroutine that empties moreGamePackages, downloads from GameDataBase's
 * moreGameURL and, on a response with no error, adds one id/url entry per notilist element, so the
 * list is complete only once it finishes. A failed request leaves the list empty; JSON that fails
 * midway keeps the entries added before the failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class MoreGamePackage {
	public string id;
	public string url;
}

// 교차 프로모션 서버의 게임 목록
public class MoreGameManager {
	static MoreGameManager instance;
	public static MoreGameManager Instance {
		get {
			if(instance == null) {
				instance = new MoreGameManager();
			}
			return instance;
		}
	}

	public List<MoreGamePackage> moreGamePackages = new List<MoreGamePackage>();

	public IEnumerator Initialize() {
		moreGamePackages.Clear();
		using(WWW www = new WWW(GameDataBase.GetInstance().moreGameURL)) {
			yield return www;
			if(string.IsNullOrEmpty(www.error)) {
				try {
					JsonData responeData = JsonMapper.ToObject(www.text);
					// notilistcnt only gates reading; the loop runs over notilist's real length,
					// so a count of 5 with 3 entries adds 3.
					if(FMUtil.JsonDataContainsKey(responeData, "notilistcnt") && (int)responeData["notilistcnt"] > 0) {
						for(int i = 0; i < responeData["notilist"].Count; i++) {
							MoreGamePackage package = new MoreGamePackage();
							package.id = (string)responeData["notilist"][i]["id"];
							package.url = (string)responeData["notilist"][i]["url"];
							moreGamePackages.Add(package);
						}
					}
				} catch(System.Exception) {
					// 응답을 읽을 수 없으면 목록 없이 진행
				}
			}
		}
	}
}
