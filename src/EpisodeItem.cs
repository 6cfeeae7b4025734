/*
 * Stores the episode number passed to init; the shown Awake, Update and selectEpisode methods have
 * empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class EpisodeItem : SYTARABehaviour {
	int _episodeNum;

	public int EpisodeNum {
		get {
			return _episodeNum;
		}
		set {
			_episodeNum = value;
		}
	}

	void Awake() {
	}

	public void init(int episodeNum) {
		EpisodeNum = episodeNum;
	}

	// Update is called once per frame
	void Update() {
	}

	public void selectEpisode() {
	}
}
