/*
 * Turns a mouse drag into aimed arrow shots for the selected character. Update tracks a press made
 * off the UI. Once the drag spans more than 0.15 world units, it enters an aiming state in which
 * DrawPathArrow turns the torso target and lays hint markers along the predicted flight each
 * frame. Releasing past that distance starts the FireArrow coroutine, which spawns one or three
 * pooled arrows flying opposite to the drag, with bomb and triple-arrow flags read from Player. A
 * shorter release, or a release over UI, cancels the aim. Endless and BirdHunting differ in angle
 * limits, sounds, arrow ids and whether the power-up flags and timeScale are reset after a shot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

public class Manager : MonoBehaviour {
	/// <summary>
	/// Set by the first Manager to wake; later ones leave it unchanged.
	/// </summary>
	public static Manager instance;
	/// <summary>
	/// One graphic per selectable character; SetPlayerGraphic keeps only the one at the chosen
	/// index active.
	/// </summary>
	public GameObject[] playerGraphic;
	public Mode mode;
	/// <summary>
	/// Update ignores all input and aiming while this is false.
	/// </summary>
	public bool isGameRun;
	/// <summary>
	/// Character index loaded from PlayerPrefs; it indexes playerGraphic, torsoTarget and
	/// oriTorsoPos, so it must stay below 3 for the torso arrays.
	/// </summary>
	public int player;
	public int timeBirdHunting;
	/// <summary>
	/// Grows by one per BirdHunting triple shot. Each entry is numbered Count+1, and that number
	/// becomes the id of all three arrows, so ids run 1, 2, 3 and so on, while single arrows get id
	/// 0.
	/// </summary>
	public List<MissTrippleArrow> missTrippleArrows;
	/// <summary>
	/// Screen positions of the press and of the latest held position over game space; their
	/// world-space difference is the drag vector used for both aiming and firing.
	/// </summary>
	Vector3 startMousePos, curMousePos;
	/// <summary>
	/// Rest local positions of the three torso targets, captured in Start and restored by
	/// ResetTorsoPostion.
	/// </summary>
	Vector3[] oriTorsoPos;

	/// <summary>
	/// isClick marks a press that began off the UI; isDrawPathArrow marks that the drag passed the
	/// aiming threshold and hints are being drawn.
	/// </summary>
	bool isClick, isDrawPathArrow;

	/// <summary>
	/// Prefabs spawned under pool for real shots and for trajectory hint markers.
	/// </summary>
	public GameObject arrow, hintArrow;
	public Transform[] torsoTarget;
	/// <summary>
	/// Parent of every spawned arrow, hint and effect; ClearHintFire and RecyclePool walk its
	/// children.
	/// </summary>
	public Transform pool;
	public float height, width;
	/// <summary>
	/// Converts the drag vector in world units to arrow speed; e.g. a drag of (-2, -1) with ratio 5
	/// gives horizontal speed 10 and vertical speed 5.
	/// </summary>
	[SerializeField] float ratioSpeedPerVector;
	/// <summary>
	/// Used here only by the hint path, as a drop per squared fixed time step.
	/// </summary>
	public float gravity;
	/// <summary>
	/// Per-axis caps on the drag vector, applied by the clamp in FireArrow and DrawPathArrow.
	/// </summary>
	[SerializeField] float maxForceX;
	[SerializeField] float maxForceY;
	/// <summary>
	/// Upper bound, in degrees, on the launch angle accepted for leftward shots in Endless.
	/// </summary>
	[SerializeField] float maxAnglePlayerRotate;
	/// <summary>
	/// Pivot, in the torso target's parent space, around which the torso target is rotated to
	/// follow the aim.
	/// </summary>
	[SerializeField] Vector2 centre;

	/// <summary>
	/// Keeps the first instance as the singleton; a second Manager is not destroyed, but it cannot
	/// be reached through instance.
	/// </summary>
	private void Awake() {
		if (instance == null) {
			instance = this;
		}
	}
	// Use this for initialization
	void Start () {
		// The array must exist before SetOriPostionTorso fills it, and both torso arrays assume
		// exactly three characters.
		oriTorsoPos = new Vector3[3];
		missTrippleArrows = new List<MissTrippleArrow>();
		// A missing key yields 0, the first character.
		player = PlayerPrefs.GetInt("Player");
		SetOriPostionTorso();
		height = GamePlayVariable.GetHeight();
		width = GamePlayVariable.GetWidth();
		// Calls into UIManager.instance, which must already be set when this runs.
		SetPlayerGraphic(player);
	}
	
	// Update is called once per frame
	void Update () {
		// Input is processed only while the game runs and is not paused with a timeScale of 0.
		if (isGameRun) {
			if (Time.timeScale != 0) {
				// A press over UI, or one made while a drag is already tracked, is ignored;
				// otherwise the drag origin is recorded.
				if (Input.GetMouseButtonDown(0)) {
					if (!EventSystem.current.IsPointerOverGameObject() && !isClick) {
						isClick = true;
						startMousePos = Input.mousePosition;
					}
				}
				else if (Input.GetMouseButtonUp(0)) {
					// On release, curMousePos still holds the last held position over game space,
					// not the release point itself.
					if (isClick) {
						if (!EventSystem.current.IsPointerOverGameObject()) {
							// Same 0.15 world-unit threshold as while holding: beyond it the
							// release fires, below it the aim is cancelled.
							if (Vector3.Distance(Camera.main.ScreenToWorldPoint(curMousePos), Camera.main.ScreenToWorldPoint(startMousePos)) > 0.15f) {
								if (instance.mode == Mode.Endless) {
									SkeletonAnimationController.instance.AnimationPlayerFireEndless();
								}
								else {
									SkeletonAnimationController.instance.AnimationPlayerFireBirdHunting();
								}
								// Started by method name; the arrows appear only after the
								// coroutine's own 0.05 s wait.
								StartCoroutine("FireArrow");
							}
							else {
								// The drag shrank back below the threshold, so hints are dropped,
								// the torso goes back to rest and the base animation for the mode
								// returns (run in Endless, idle otherwise).
								if (isDrawPathArrow) {
									isDrawPathArrow = false;
									ClearHintFire();
									ResetTorsoPostion();
									if (instance.mode == Mode.Endless) {
										SkeletonAnimationController.instance.AnimationPlayerRun();
									}
									else {
										SkeletonAnimationController.instance.AnimationPlayerIdle();
									}
								}
							}
						}
						else {
							// A release over UI never fires; it only cancels an active aim.
							if (isDrawPathArrow) {
								isDrawPathArrow = false;
								ClearHintFire();
								ResetTorsoPostion();
								if (instance.mode == Mode.Endless) {
									SkeletonAnimationController.instance.AnimationPlayerRun();
								}
								else {
									SkeletonAnimationController.instance.AnimationPlayerIdle();
								}
							}
						}
					}
					// Cleared on every release, so the held-drag block below skips this frame.
					isClick = false;
				}

				// Also runs on the press frame, so curMousePos is refreshed right after
				// startMousePos is set.
				if (isClick) {
					if (!EventSystem.current.IsPointerOverGameObject()) {
						curMousePos = Input.mousePosition;
						// Each frame past the threshold replays the draw animation and keeps
						// aiming on.
						if (Vector3.Distance(Camera.main.ScreenToWorldPoint(curMousePos), Camera.main.ScreenToWorldPoint(startMousePos)) > 0.15f) {
							SkeletonAnimationController.instance.AnimationDrawPathArrow();
							isDrawPathArrow = true;
						}
						else {
							if (isDrawPathArrow) {
								isDrawPathArrow = false;
								ClearHintFire();
								ResetTorsoPostion();
								if (instance.mode == Mode.Endless) {
									SkeletonAnimationController.instance.AnimationPlayerRun();
								}
								else {
									SkeletonAnimationController.instance.AnimationPlayerIdle();
								}
							}
						}
					}
					else {
						// Dragging over UI cancels aiming but keeps isClick, so moving back off
						// the UI resumes it.
						if (isDrawPathArrow) {
							isDrawPathArrow = false;
							ClearHintFire();
							ResetTorsoPostion();
							if (instance.mode == Mode.Endless) {
								SkeletonAnimationController.instance.AnimationPlayerRun();
							}
							else {
								SkeletonAnimationController.instance.AnimationPlayerIdle();
							}
						}
					}
				}

				// Checked independently of isClick, so after a release the hints keep being
				// redrawn until FireArrow clears isDrawPathArrow.
				if (isDrawPathArrow) {
					DrawPathArrow();
				}
			}
		}
	}

	/// <summary>
	/// Activates only playerGraphic[j] and hides the rest; an out-of-range j hides them all before
	/// UIManager is notified.
	/// </summary>
	public void SetPlayerGraphic(int j) {
		for (int i = 0; i < playerGraphic.Length; i++) {
			if (i == j) {
				playerGraphic[i].SetActive(true);
			}
			else {
				playerGraphic[i].SetActive(false);
			}
		}
		UIManager.instance.SetPlayerGraphic(j);
	}

	/// <summary>
	/// Launches using the drag captured at release. Arrows fly opposite to the drag, with speeds of
	/// -vt times ratioSpeedPerVector and a rotation of the launch angle plus 180 degrees. Every
	/// branch ends by restoring the torso and clearing hints, even when nothing was spawned.
	/// </summary>
	public IEnumerator FireArrow() {
		// During this wait isDrawPathArrow is still true, so Update keeps drawing hints.
		yield return new WaitForSeconds(0.05f);
		isDrawPathArrow = false;
		Vector3 vt = Camera.main.ScreenToWorldPoint(curMousePos) - Camera.main.ScreenToWorldPoint(startMousePos);
		Vector3 vt1 = new Vector3(), vt2 = new Vector3();

		// Scales the vector so its larger component equals that axis's cap while keeping its
		// direction, since vt.y / vt.x * vt.x is just vt.y. Example: vt (4, 2) with maxForceX 2
		// becomes (2, 1).
		if (Mathf.Abs(vt.x) > maxForceX || Mathf.Abs(vt.y) > maxForceY) {
			if (Mathf.Abs(vt.x) > Mathf.Abs(vt.y)) {
				vt = new Vector3(vt.x * maxForceX / Mathf.Abs(vt.x), vt.y / vt.x * vt.x * maxForceX / Mathf.Abs(vt.x), vt.z);
			}
			else {
				vt = new Vector3(vt.x / vt.y * vt.y * maxForceY / Mathf.Abs(vt.y), vt.y * maxForceY / Mathf.Abs(vt.y), vt.z);
			}
		}

		// Side shots rotate vt by plus and minus diffAngleTrippleArrow degrees with the 2D
		// rotation matrix; e.g. (-2, 0) turned by 90 gives (0, -2). z comes from the torso rest
		// position and does not affect speeds.
		if (Player.instance.isTrippleArrow) {
			vt1 = new Vector3(vt.x * Mathf.Cos(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) - vt.y * Mathf.Sin(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), vt.x * Mathf.Sin(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) + vt.y * Mathf.Cos(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), oriTorsoPos[player].z);
			vt2 = new Vector3(vt.x * Mathf.Cos(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) - vt.y * Mathf.Sin(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), vt.x * Mathf.Sin(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) + vt.y * Mathf.Cos(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), oriTorsoPos[player].z);
		}

		// A negative drag x means a rightward launch, because the horizontal speed -vt.x is then
		// positive.
		if (vt.x < 0) {
			if (vt != Vector3.zero) {
				float angle = Mathf.Atan2(-vt.y, -vt.x) * Mathf.Rad2Deg;
				var clone = arrow.Spawn(pool, torsoTarget[player].position, Quaternion.AngleAxis(angle + 180, Vector3.forward));
				clone.GetComponent<ArrowController>().OnStartPlayer();
				clone.GetComponent<ArrowController>().verticalSpeed = -vt.y * ratioSpeedPerVector;
				clone.GetComponent<ArrowController>().horizontalSpeed = -vt.x * ratioSpeedPerVector;
				// In Endless the bomb flag stays set for later shots. In BirdHunting it is cleared
				// here, and timeScale and audio pitch are reset.
				if (Player.instance.isBombArrow) {
                    clone.GetComponent<ArrowController>().ActiveEffectHeadArrowBomb();
					clone.GetComponent<ArrowController>().isBombArrow = true;
					clone.GetComponent<ArrowController>().id = 0;
					if (instance.mode == Mode.Endless) {
						AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerFireExplosive, false, true);
					}
					else {
						Player.instance.isBombArrow = false;
						Time.timeScale = 1;
						AudioManager.instance.SetPitchAudio();
						AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerFireExplosive, false, false);
					}
				}
				else {
					if (instance.mode == Mode.BirdHunting) {
						Time.timeScale = 1;
						AudioManager.instance.SetPitchAudio();
						AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerFireNormal, false, false);
					}
					else {
						AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerFireNormal, false, true);
					}
					clone.GetComponent<ArrowController>().DeactiveEffectHeadArrowBomb();
					clone.GetComponent<ArrowController>().isBombArrow = false;
					// id 0 marks an arrow that is not tied to a triple-shot entry.
					clone.GetComponent<ArrowController>().id = 0;
				}

				// Side arrows copy the bomb flag as it stands at this point, after any clearing
				// above.
				if (Player.instance.isTrippleArrow) {
					float angle1 = Mathf.Atan2(-vt1.y, -vt1.x) * Mathf.Rad2Deg;
					var clone1 = arrow.Spawn(pool, torsoTarget[player].position, Quaternion.AngleAxis(angle1 + 180, Vector3.forward));
					clone1.GetComponent<ArrowController>().verticalSpeed = -vt1.y * ratioSpeedPerVector;
					clone1.GetComponent<ArrowController>().horizontalSpeed = -vt1.x * ratioSpeedPerVector;
					clone1.GetComponent<ArrowController>().OnStartPlayer();
					if (Player.instance.isBombArrow) {
                        clone1.GetComponent<ArrowController>().ActiveEffectHeadArrowBomb();
						clone1.GetComponent<ArrowController>().isBombArrow = true;
					}
					else {
						clone1.GetComponent<ArrowController>().DeactiveEffectHeadArrowBomb();
						clone1.GetComponent<ArrowController>().isBombArrow = false;
					}

					float angle2 = Mathf.Atan2(-vt2.y, -vt2.x) * Mathf.Rad2Deg;
					var clone2 = arrow.Spawn(pool, torsoTarget[player].position, Quaternion.AngleAxis(angle2 + 180, Vector3.forward));
					clone2.GetComponent<ArrowController>().verticalSpeed = -vt2.y * ratioSpeedPerVector;
					clone2.GetComponent<ArrowController>().horizontalSpeed = -vt2.x * ratioSpeedPerVector;
					clone2.GetComponent<ArrowController>().OnStartPlayer();
					if (Player.instance.isBombArrow) {
                        clone2.GetComponent<ArrowController>().ActiveEffectHeadArrowBomb();
						clone2.GetComponent<ArrowController>().isBombArrow = true;
					}
					else {
						clone2.GetComponent<ArrowController>().DeactiveEffectHeadArrowBomb();
						clone2.GetComponent<ArrowController>().isBombArrow = false;
					}

					// BirdHunting groups the three arrows under one new entry: with two entries
					// already, the new one is numbered 3 and all three arrows get id 3. Both
					// power-up flags are then cleared.
					if (instance.mode == Mode.BirdHunting) {
						missTrippleArrows.Add(new MissTrippleArrow(missTrippleArrows.Count + 1));
						clone.GetComponent<ArrowController>().id = missTrippleArrows.Count;
						clone1.GetComponent<ArrowController>().id = missTrippleArrows.Count;
						clone2.GetComponent<ArrowController>().id = missTrippleArrows.Count;
						Player.instance.isBombArrow = false;
						Player.instance.isTrippleArrow = false;
						AudioManager.instance.SetPitchAudio();
						Time.timeScale = 1;
					}
				}
			}
		}
		else {
			// Leftward launch: BirdHunting fires at any angle, with no maxAnglePlayerRotate check.
			if (instance.mode == Mode.BirdHunting) {
				Time.timeScale = 1;
				AudioManager.instance.SetPitchAudio();
				AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerFireNormal, false, false);
				float angle = Mathf.Atan2(-vt.y, -vt.x) * Mathf.Rad2Deg;
				var clone = arrow.Spawn(pool, torsoTarget[player].position, Quaternion.AngleAxis(angle + 180, Vector3.forward));
				clone.GetComponent<ArrowController>().verticalSpeed = -vt.y * ratioSpeedPerVector;
				clone.GetComponent<ArrowController>().horizontalSpeed = -vt.x * ratioSpeedPerVector;
				clone.GetComponent<ArrowController>().OnStartPlayer();
				if (Player.instance.isBombArrow) {
                    clone.GetComponent<ArrowController>().ActiveEffectHeadArrowBomb();
					clone.GetComponent<ArrowController>().isBombArrow = true;
					AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerFireExplosive, false, false);
				}
				else {
					AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerFireNormal, false, false);
					clone.GetComponent<ArrowController>().DeactiveEffectHeadArrowBomb();
					clone.GetComponent<ArrowController>().isBombArrow = false;
				}
				// Cleared before the triple block, which therefore reads the flag after this
				// reset.
				Player.instance.isBombArrow = false;
				clone.GetComponent<ArrowController>().id = 0;

				if (Player.instance.isTrippleArrow) {

					float angle1 = Mathf.Atan2(-vt1.y, -vt1.x) * Mathf.Rad2Deg;
					var clone1 = arrow.Spawn(pool, torsoTarget[player].position, Quaternion.AngleAxis(angle1 + 180, Vector3.forward));
					clone1.GetComponent<ArrowController>().verticalSpeed = -vt1.y * ratioSpeedPerVector;
					clone1.GetComponent<ArrowController>().horizontalSpeed = -vt1.x * ratioSpeedPerVector;
					clone1.GetComponent<ArrowController>().OnStartPlayer();
					if (Player.instance.isBombArrow) {
                        clone1.GetComponent<ArrowController>().ActiveEffectHeadArrowBomb();
						clone1.GetComponent<ArrowController>().isBombArrow = true;
					}
					else {
						clone1.GetComponent<ArrowController>().DeactiveEffectHeadArrowBomb();
						clone1.GetComponent<ArrowController>().isBombArrow = false;
					}

					float angle2 = Mathf.Atan2(-vt2.y, -vt2.x) * Mathf.Rad2Deg;
					var clone2 = arrow.Spawn(pool, torsoTarget[player].position, Quaternion.AngleAxis(angle2 + 180, Vector3.forward));
					clone2.GetComponent<ArrowController>().verticalSpeed = -vt2.y * ratioSpeedPerVector;
					clone2.GetComponent<ArrowController>().horizontalSpeed = -vt2.x * ratioSpeedPerVector;
					clone2.GetComponent<ArrowController>().OnStartPlayer();
					if (Player.instance.isBombArrow) {
                        clone2.GetComponent<ArrowController>().ActiveEffectHeadArrowBomb();
						clone2.GetComponent<ArrowController>().isBombArrow = true;
					}
					else {
						clone2.GetComponent<ArrowController>().DeactiveEffectHeadArrowBomb();
						clone2.GetComponent<ArrowController>().isBombArrow = false;
					}
					// Same grouping as the rightward case: one new entry whose number becomes the
					// id of all three arrows.
					missTrippleArrows.Add(new MissTrippleArrow(missTrippleArrows.Count + 1));
					clone.GetComponent<ArrowController>().id = missTrippleArrows.Count;
					clone1.GetComponent<ArrowController>().id = missTrippleArrows.Count;
					clone2.GetComponent<ArrowController>().id = missTrippleArrows.Count;
					Player.instance.isBombArrow = false;
					Player.instance.isTrippleArrow = false;
				}
			}
			else {
				// Endless accepts a leftward shot only when its launch angle lies strictly between
				// 0 and maxAnglePlayerRotate degrees; otherwise nothing spawns, though the torso
				// and hints are still reset below.
				float angle = Mathf.Atan2(-vt.y, -vt.x) * Mathf.Rad2Deg;
				if (angle < maxAnglePlayerRotate && angle > 0) {
					var clone = arrow.Spawn(pool, torsoTarget[player].position, Quaternion.AngleAxis(angle + 180, Vector3.forward));
					clone.GetComponent<ArrowController>().verticalSpeed = -vt.y * ratioSpeedPerVector;
					clone.GetComponent<ArrowController>().horizontalSpeed = -vt.x * ratioSpeedPerVector;
					clone.GetComponent<ArrowController>().OnStartPlayer();
					if (Player.instance.isBombArrow) {
                        clone.GetComponent<ArrowController>().ActiveEffectHeadArrowBomb();
						clone.GetComponent<ArrowController>().isBombArrow = true;
						AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerFireExplosive, false, true);
					}
					else {
						AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerFireNormal, false, true);
						clone.GetComponent<ArrowController>().DeactiveEffectHeadArrowBomb();
						clone.GetComponent<ArrowController>().isBombArrow = false;
					}

					// Endless triple shots keep both power-up flags set and assign no ids.
					if (Player.instance.isTrippleArrow) {
						float angle1 = Mathf.Atan2(-vt1.y, -vt1.x) * Mathf.Rad2Deg;
						var clone1 = arrow.Spawn(pool, torsoTarget[player].position, Quaternion.AngleAxis(angle1 + 180, Vector3.forward));
						clone1.GetComponent<ArrowController>().verticalSpeed = -vt1.y * ratioSpeedPerVector;
						clone1.GetComponent<ArrowController>().horizontalSpeed = -vt1.x * ratioSpeedPerVector;
						clone1.GetComponent<ArrowController>().OnStartPlayer();
						if (Player.instance.isBombArrow) {
                            clone1.GetComponent<ArrowController>().ActiveEffectHeadArrowBomb();
							clone1.GetComponent<ArrowController>().isBombArrow = true;
						}
						else {
							clone1.GetComponent<ArrowController>().DeactiveEffectHeadArrowBomb();
							clone1.GetComponent<ArrowController>().isBombArrow = false;
						}

						float angle2 = Mathf.Atan2(-vt2.y, -vt2.x) * Mathf.Rad2Deg;
						var clone2 = arrow.Spawn(pool, torsoTarget[player].position, Quaternion.AngleAxis(angle2 + 180, Vector3.forward));
						clone2.GetComponent<ArrowController>().verticalSpeed = -vt2.y * ratioSpeedPerVector;
						clone2.GetComponent<ArrowController>().horizontalSpeed = -vt2.x * ratioSpeedPerVector;
						clone2.GetComponent<ArrowController>().OnStartPlayer();
						if (Player.instance.isBombArrow) {
                            clone2.GetComponent<ArrowController>().ActiveEffectHeadArrowBomb();
							clone2.GetComponent<ArrowController>().isBombArrow = true;
						}
						else {
							clone2.GetComponent<ArrowController>().DeactiveEffectHeadArrowBomb();
							clone2.GetComponent<ArrowController>().isBombArrow = false;
						}
					}
				}
			}
		}

		// Runs after every branch, including those that spawned nothing.
		ResetTorsoPostion();
		ClearHintFire();
	}

	/// <summary>
	/// Rebuilds the aiming preview on each call. It clears old hints, clamps the drag as FireArrow
	/// does, turns the torso target toward the launch direction, and spawns hint markers at six
	/// predicted positions for each of one or three arrows.
	/// </summary>
	public void DrawPathArrow() {
		ClearHintFire();
		List<Vector3> list = new List<Vector3>();
		List<Vector3> list1 = new List<Vector3>();
		List<Vector3> list2 = new List<Vector3>();
		Vector3 vt = Camera.main.ScreenToWorldPoint(curMousePos) - Camera.main.ScreenToWorldPoint(startMousePos);
		if (Mathf.Abs(vt.x) > maxForceX || Mathf.Abs(vt.y) > maxForceY) {
			if (Mathf.Abs(vt.x) > Mathf.Abs(vt.y)) {
				vt = new Vector3(vt.x * maxForceX / Mathf.Abs(vt.x), vt.y / vt.x * vt.x * maxForceX / Mathf.Abs(vt.x), vt.z);
			}
			else {
				vt = new Vector3(vt.x / vt.y * vt.y * maxForceY / Mathf.Abs(vt.y), vt.y * maxForceY / Mathf.Abs(vt.y), vt.z);
			}
		}
		// Launch direction in radians, opposite to the drag; used to rotate the torso rest
		// position about centre.
		float angle = Mathf.Atan2(-vt.y, -vt.x);

		if (vt.x < 0) {
			// Rightward launch: the player keeps its default rotation while the torso target
			// follows the aim.
			Player.instance.transform.rotation = Quaternion.identity;
			if (vt != Vector3.zero) {
				// Rotates the rest offset from centre by angle and shifts it back; it is set
				// before sampling so the hint points start from the turned torso.
				torsoTarget[player].localPosition = new Vector3((oriTorsoPos[player].x - centre.x) * Mathf.Cos(angle) - (oriTorsoPos[player].y - centre.y) * Mathf.Sin(angle) + centre.x,
				(oriTorsoPos[player].x - centre.x) * Mathf.Sin(angle) + (oriTorsoPos[player].y - centre.y) * Mathf.Cos(angle) + centre.y, oriTorsoPos[player].z);

				// Samples steps i = 1, 3, ..., 11, giving six points. Each point moves i times the
				// per-step velocity and drops by (i-1)/2 * i * gravity * fixedDeltaTime squared;
				// (i-1)/2 is integer division but exact for odd i. Example: i = 3 gives a drop of
				// 3 gravity steps.
				for (int i = 1; i < 12; i += 2) {
					list.Add(
					new Vector3(torsoTarget[player].position.x + i * -vt.x * ratioSpeedPerVector * Time.fixedDeltaTime,
					torsoTarget[player].position.y + i * -vt.y * ratioSpeedPerVector * Time.fixedDeltaTime - (i - 1) / 2 * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));

					if (Player.instance.isTrippleArrow) {
						// The side vectors are recomputed each iteration, though they depend only
						// on vt.
						Vector3 vt1 = new Vector3(vt.x * Mathf.Cos(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) - vt.y * Mathf.Sin(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), vt.x * Mathf.Sin(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) + vt.y * Mathf.Cos(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), oriTorsoPos[player].z);
						Vector3 vt2 = new Vector3(vt.x * Mathf.Cos(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) - vt.y * Mathf.Sin(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), vt.x * Mathf.Sin(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) + vt.y * Mathf.Cos(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), oriTorsoPos[player].z);

						list1.Add(
							new Vector3(torsoTarget[player].position.x + i * -vt1.x * ratioSpeedPerVector * Time.fixedDeltaTime,
							torsoTarget[player].position.y + i * -vt1.y * ratioSpeedPerVector * Time.fixedDeltaTime - (i - 1) / 2 * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));

						list2.Add(
							new Vector3(torsoTarget[player].position.x + i * -vt2.x * ratioSpeedPerVector * Time.fixedDeltaTime,
							torsoTarget[player].position.y + i * -vt2.y * ratioSpeedPerVector * Time.fixedDeltaTime - (i - 1) / 2 * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
					}
				}
				// list1 and list2 are filled in the same loop as list, so they match it index for
				// index when the triple flag is set.
				for (int i = 0; i < list.Count; i++) {
					hintArrow.Spawn(pool, list[i], Quaternion.identity);
					if (Player.instance.isTrippleArrow) {
						hintArrow.Spawn(pool, list1[i], Quaternion.identity);
						hintArrow.Spawn(pool, list2[i], Quaternion.identity);
					}
				}
			}
		}
		else {
			// Leftward launch in Endless: the preview is shown only inside the allowed angle
			// window; outside it the torso returns to rest and no hints are drawn.
			if (instance.mode == Mode.Endless) {
				if (angle * Mathf.Rad2Deg < maxAnglePlayerRotate && angle > 0) {
					Player.instance.transform.rotation = Quaternion.identity;
					torsoTarget[player].localPosition = new Vector3((oriTorsoPos[player].x - centre.x) * Mathf.Cos(angle) - (oriTorsoPos[player].y - centre.y) * Mathf.Sin(angle) + centre.x,
				 (oriTorsoPos[player].x - centre.x) * Mathf.Sin(angle) + (oriTorsoPos[player].y - centre.y) * Mathf.Cos(angle) + centre.y, oriTorsoPos[player].z);

					for (int i = 1; i < 12; i += 2) {
						list.Add(new Vector3(torsoTarget[player].position.x + i * -vt.x * ratioSpeedPerVector * Time.fixedDeltaTime,
						torsoTarget[player].position.y + i * -vt.y * ratioSpeedPerVector * Time.fixedDeltaTime - (i - 1) / 2 * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));

						if (Player.instance.isTrippleArrow) {
							Vector3 vt1 = new Vector3(vt.x * Mathf.Cos(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) - vt.y * Mathf.Sin(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), vt.x * Mathf.Sin(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) + vt.y * Mathf.Cos(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), oriTorsoPos[player].z);
							Vector3 vt2 = new Vector3(vt.x * Mathf.Cos(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) - vt.y * Mathf.Sin(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), vt.x * Mathf.Sin(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) + vt.y * Mathf.Cos(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), oriTorsoPos[player].z);

							list1.Add(
								new Vector3(torsoTarget[player].position.x + i * -vt1.x * ratioSpeedPerVector * Time.fixedDeltaTime,
								torsoTarget[player].position.y + i * -vt1.y * ratioSpeedPerVector * Time.fixedDeltaTime - (i - 1) / 2 * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
							
							list2.Add(
								new Vector3(torsoTarget[player].position.x + i * -vt2.x * ratioSpeedPerVector * Time.fixedDeltaTime,
								torsoTarget[player].position.y + i * -vt2.y * ratioSpeedPerVector * Time.fixedDeltaTime - (i - 1) / 2 * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
						}
					}

					for (int i = 0; i < list.Count; i++) {
						hintArrow.Spawn(pool, list[i], Quaternion.identity);
						if (Player.instance.isTrippleArrow) {
							hintArrow.Spawn(pool, list1[i], Quaternion.identity);
							hintArrow.Spawn(pool, list2[i], Quaternion.identity);
						}
					}
				}
				else {
					ResetTorsoPostion();
				}
			}
			else {
				// BirdHunting flips the player 180 degrees about Y (quaternion (0,1,0,0)) and
				// recomputes the angle with vt.x not negated. It then places the torso target by
				// rotating only its rest x about the parent origin and adding the rest y; the hint
				// points still use -vt.
				angle = Mathf.Atan2(-vt.y, vt.x);
				Player.instance.transform.rotation = new Quaternion(0, 1, 0, 0);
				torsoTarget[player].localPosition = new Vector3(oriTorsoPos[player].x * Mathf.Cos(angle), oriTorsoPos[player].x * Mathf.Sin(angle) + oriTorsoPos[player].y, oriTorsoPos[player].z);

				for (int i = 1; i < 12; i += 2) {
					list.Add(new Vector3(torsoTarget[player].position.x + i * -vt.x * ratioSpeedPerVector * Time.fixedDeltaTime,
							torsoTarget[player].position.y + i * -vt.y * ratioSpeedPerVector * Time.fixedDeltaTime - (i - 1) / 2 * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));

					if (Player.instance.isTrippleArrow) {
						Vector3 vt1 = new Vector3(vt.x * Mathf.Cos(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) - vt.y * Mathf.Sin(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), vt.x * Mathf.Sin(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) + vt.y * Mathf.Cos(Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), oriTorsoPos[player].z);
						Vector3 vt2 = new Vector3(vt.x * Mathf.Cos(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) - vt.y * Mathf.Sin(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), vt.x * Mathf.Sin(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad) + vt.y * Mathf.Cos(-Player.instance.diffAngleTrippleArrow * Mathf.Deg2Rad), oriTorsoPos[player].z);

						list1.Add(
							new Vector3(torsoTarget[player].position.x + i * -vt1.x * ratioSpeedPerVector * Time.fixedDeltaTime,
							torsoTarget[player].position.y + i * -vt1.y * ratioSpeedPerVector * Time.fixedDeltaTime - (i - 1) / 2 * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
						
						list2.Add(
							new Vector3(torsoTarget[player].position.x + i * -vt2.x * ratioSpeedPerVector * Time.fixedDeltaTime,
							torsoTarget[player].position.y + i * -vt2.y * ratioSpeedPerVector * Time.fixedDeltaTime - (i - 1) / 2 * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
					}
				}
				for (int i = 0; i < list.Count; i++) {
					hintArrow.Spawn(pool, list[i], Quaternion.identity);
					if (Player.instance.isTrippleArrow) {
						hintArrow.Spawn(pool, list1[i], Quaternion.identity);
						hintArrow.Spawn(pool, list2[i], Quaternion.identity);
					}
				}
			}
		}
	}

	/// <summary>
	/// Records rest positions for exactly three torso targets, so torsoTarget needs at least three
	/// entries.
	/// </summary>
	public void SetOriPostionTorso() {
		for (int i = 0; i < 3; i++) {
			oriTorsoPos[i] = torsoTarget[i].localPosition;
		}
	}

	/// <summary>
	/// Restores only the current character's torso target.
	/// </summary>
	public void ResetTorsoPostion() {
		torsoTarget[player].localPosition = oriTorsoPos[player];
	}

	/// <summary>
	/// Recycles only children tagged HintFire, leaving arrows and effects in pool.
	/// </summary>
	public void ClearHintFire() {
		foreach (Transform child in pool) {
			if (child.tag.Equals("HintFire")) {
				child.gameObject.Recycle();
			}
		}
	}

	/// <summary>
	/// Returns every child of pool, including arrows, hints and effects.
	/// </summary>
	public void RecyclePool() {
		foreach (Transform child in pool) {
			child.gameObject.Recycle();
		}
	}

	/// <summary>
	/// Spawns an effect under pool and recycles it after 2 seconds.
	/// </summary>
	public void EffectArrow(Vector3 pos, GameObject effect) {
		var clone = effect.Spawn(pool, pos);
		StartCoroutine(DestroyEffectArrow(2, clone));
	}

	/// <summary>
	/// WaitForSeconds counts scaled time, so the effect lasts longer under a lower timeScale and is
	/// never recycled while timeScale is 0.
	/// </summary>
	public IEnumerator DestroyEffectArrow(float timeExist, GameObject obj) {
		yield return new WaitForSeconds(timeExist);
		obj.Recycle();
	}
}
