/*
 * Enumerates the causes passed when a level restarts after failure.
 */
using System;

[Serializable]
public enum CauseOfDeath {
	codKey = 0,
	codFall = 1,
	codBullet = 2,
	codFF = 3,
	codAcid = 4,
	codTransAcid = 5,
	codTimeout = 6,
	codBomb = 7,
	codSpikes = 8
}
