/*
 * Runs one game on the board. Awake sends a test descriptor when none is set, and OnResume starts
 * a new game whenever a descriptor is pending. StartNewGame rebuilds the unit table and container,
 * loads or creates the Level, publishes its counters, and plays the appear transition before the
 * clock runs. Update counts TimeRemain down and pushes GameOver on timeout, while the "LevelClear"
 * and "LevelStuck" events push the win or lose popup. Pausing, losing focus, backgrounding and
 * quitting all save the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pi;

public class PlayActivity : PiActivity
{
	/// <summary>
	/// Firstly counted, set those values:
	/// </summary>
	public LevelAppearFragment LevelAppearFragment;
	
	private Level _level;
	public UnitTable UnitTable;

	private GameObject UnitContainer;
	
	[HideInInspector]
	public SpriteCollection SpriteCollection;
	/// <summary>
	/// Set this value to prefab hold sprite collection. Sprite Collection can be changed later
	/// </summary>
	public string DefaultSpriteCollectionName;
	
	public bool playing;
	/// <summary>
	/// Writing _pause directly skips the touch blocking that the ActivityPaused setter applies.
	/// </summary>
	public bool _pause;
	public int TestLevelNumRow = 4;
	public int TestLevelNumCol = 8;
	
	public override void Awake()
	{
		base.Awake();

		//this part of code allow user to launch this scene and test without going in from menu
		if (Variables.LevelLoadDescriptor == null)
		{
			LevelLoadDescriptor descriptor = new LevelLoadDescriptor();
			descriptor.NumRow = TestLevelNumRow;
			descriptor.NumCol = TestLevelNumCol;
			descriptor.Hint = 99;
			descriptor.Shuffle = 99;
			descriptor.Round = 1;
			descriptor.UniqueUnitCount = 15;
			
			descriptor.Send();
		}
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		G.AddEventHandler("LevelClear", HandleLevelClear);
		G.AddEventHandler("LevelStuck", HandleLevelStuck);
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		G.RemoveEventHandler("LevelClear", HandleLevelClear);
		G.RemoveEventHandler("LevelStuck", HandleLevelStuck);
	}
	
	private void HandleLevelClear(PiEvent e)
	{
		TriggerWin();
	}
	
	private void HandleLevelStuck(PiEvent e)
	{
		TriggerLose();
	}

	public void HandlePauseClick()
	{
		G.App.PushActivity("PauseActivity");
	}
	
	public bool ActivityPaused
	{
		get
		{
			return _pause;
		}
		set
		{
			_pause = value;
			if (UnitTable != null)
				UnitTable.IgnoreTouch = _pause;
		}
	}
	
	void Update()
	{
		// Time drains only while the game is unpaused and the appear transition has finished.
		if (ActivityPaused == true)
			return;
		
		if (playing == false)
			return;
		
		//update Time remain
		_level.TimeRemain -= Time.deltaTime;
		G.SetVar("TimeBarFilledAmount", _level.TimeRemain / _level.TimeLimit);
		
		// TimeRemain is clamped to 0, and the player loses only if units remain on the board.
		if (_level.TimeRemain < 0f)
		{
			_level.TimeRemain = 0f;
			if (_level.RemainUnitCount > 0)
				TriggerLose();
		}
	}
	
	public override void OnResume()
	{
		base.OnResume();
		ActivityPaused = false;
		
		//Load new game immediately
		if (Variables.LevelLoadDescriptor != null)
			StartNewGame();
	}
	
	public override void OnPause()
	{
		base.OnPause();
		ActivityPaused = true;
		
		//Save current game immediately
		SaveGame();
	}
	
	private void TriggerWin()
	{
		playing = false;
		// Won is set before the popup opens. StartNewGame checks it, so a saved won level reopens
		// the win popup.
		_level.Won = true;
		
		G.App.PushActivity("LevelComplete");
	}
	
	private void TriggerLose()
	{
		// A loss also blocks touches through ActivityPaused; a win does not.
		ActivityPaused = true;
		playing = false;
		_level.Lost = true;
		
		G.App.PushActivity("GameOver");
	}
	
	void Reset()
	{
		SoundManager.PlayConnection("Play", false, 0);
		// The table is created and its connect handler subscribed only once; later resets just
		// clear it.
		if (UnitTable == null)
		{
			UnitTable = new UnitTable();
			UnitTable.ConnectUnit += HandleUnitConnected;
		}
		else
		{
			UnitTable.Clear();
		}
		
		if (UnitContainer != null)
			Destroy(UnitContainer);

		UnitContainer = new GameObject("UnitContainer");
		// The container is shifted down by the orthographic size times PlayCanvas.yMin.
		UnitContainer.transform.position = Vector3.down * Camera.main.orthographicSize * Variables.PlayCanvas.yMin;
	}
	
	void HandleUnitConnected(Unit u1, Unit u2)
	{
		// Both units leave the table before the connecting path is drawn from UnitTable.Path.
		UnitTable.RemoveUnit(u1);
		UnitTable.RemoveUnit(u2);

		StartCoroutine(DrawConnectedLines(UnitTable.Path));
	}
	
	public void HandleShowHintClick()
	{
		if (ActivityPaused == true || playing == false)
			return;
		
		if (_level.HintRemain > 0)
		{
			UnitTable.ShowHint();
			_level.HintRemain--;
			_level.HintUsed++;//Record the number of Hint used
			G.SetVar("HintRemain", _level.HintRemain.ToString());
		}
	}
	
	IEnumerator DrawConnectedLines(List<Vector3> path)
	{
		//make the path start and end at the unit edge
		float limitX = UnitTable.UnitSize.x * UnitTable.NumCol / 2 + 0.11f * UnitTable.UnitSize.x;
		float limitY = UnitTable.UnitSize.y * UnitTable.NumRow / 2 + 0.11f * UnitTable.UnitSize.x;
		//make all points of path in unit table
		for(int i = 0; i < path.Count; i++)
		{
			// Only one axis is clamped per point, with x checked before y.
			if (path[i].x < -limitX)
				path[i] = new Vector3(-limitX, path[i].y, path[i].z);
			else if (path[i].x > limitX)
				path[i] = new Vector3(limitX, path[i].y, path[i].z);
			else if (path[i].y < -limitY)
				path[i] = new Vector3(path[i].x, -limitY, path[i].z);
			else if (path[i].y > limitY)
				path[i] = new Vector3(path[i].x, limitY, path[i].z);
		}
		
		// Touch input stays blocked while the lines are shown.
		UnitTable.IgnoreTouch = true;
		
		GameObject LineContainer = new GameObject("LineContaner");
		LineContainer.transform.parent = UnitContainer.transform;
		LineContainer.transform.localScale = Vector3.one;
		LineContainer.transform.localPosition = Vector3.zero;
		
		// Every path point gets a node, and every pair of consecutive points gets a line at their
		// midpoint, stretched to the segment's length.
		for (int i = 0; i < path.Count; i++)
		{
			GameObject node = Instantiate(Resources.Load<GameObject>("ConnectNode")) as GameObject;
			node.transform.parent = LineContainer.transform;
			node.transform.localPosition = path[i];
			node.transform.localScale = 0.033f * Vector3.one;

			if (i < path.Count - 1)
			{
				GameObject line = Instantiate(Resources.Load<GameObject>("ConnectLine")) as GameObject;
				line.transform.parent = LineContainer.transform;
				line.transform.localPosition = 0.5f * (path[i] + path[i+1]);
				line.transform.localScale = new Vector3((path[i+1] - path[i]).magnitude, 0.025f, 1.0f);
				// A segment whose x values differ by less than 0.1 counts as vertical and is
				// rotated 90 degrees; all others stay horizontal.
				if (Mathf.Abs(path[i+1].x - path[i].x) < 0.1f)
					line.transform.eulerAngles = new Vector3(0, 0, 90);
			}
		}
		
		// After the delay the lines are removed and the table completes the connection.
		yield return new WaitForSeconds(Variables.DelayOnConnect);
		
		Destroy(LineContainer);
		UnitTable.CompleteConnect();
	}
	
	public void StartNewGame()
	{
		// An empty or missing collection name falls back to the inspector default.
		if (string.IsNullOrEmpty(Variables.SpriteCollectionName))
			Variables.SpriteCollectionName = DefaultSpriteCollectionName;
		
		Reset();
		LoadSpriteCollection(Variables.SpriteCollectionName);
		
		if (_level != null)
			_level.Destroy();
		
		var descriptor = Variables.LevelLoadDescriptor;
		// The descriptor is cleared after it is read, so a later OnResume does not start this game
		// again.
		Variables.LevelLoadDescriptor = null;
		if (descriptor.LoadSaved)
		{
			_level = Level.LoadSaved();
			
			// A failed load clears the current level and returns to the Menu scene.
			if (_level == null)
			{
				OnLoadSavedError();
				return;
			}
		}
		else
		{
			_level = Level.CreateLevel(descriptor);
		}
		
		Variables.CurrentLevel = _level;
		G.SetVar("CurrentScore", _level.Score.ToString("D6"));
		G.SetVar("HintRemain", _level.HintRemain.ToString());
		G.SetVar("ShuffleRemain", _level.ShuffleRemain.ToString());
		
		UnitTable.Create(_level, SpriteCollection, UnitContainer);
		
		// The clock stays stopped until the appear transition's callback sets playing.
		playing = false;
		if (_level.Won)
			TriggerWin();
		else
		{
			AddFragment(LevelAppearFragment);
			// The transition waits half a second before it can fire, and it clears its subscribers
			// afterwards, so each game adds exactly one handler.
			LevelAppearFragment.OnTransitionDone += delegate() {playing = true;};
		}
	}
	
	private void OnLoadSavedError()
	{
		Variables.CurrentLevel = null;
		Application.LoadLevel("Menu");
	}
	
	public void LoadSpriteCollection(string collectionName)
	{
		// Loads a prefab from Resources by name and takes its SpriteCollection component.
		this.SpriteCollection = Resources.Load<GameObject>(collectionName).GetComponent<SpriteCollection>();
	}
	
	private void SaveGame()
	{
		if (_level != null)
			_level.Save();
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus)
			SaveGame();
	}
	
	void OnApplicationPause(bool paused)
	{
		if (paused)
			SaveGame();
	}
	
	void OnApplicationQuit()
	{
		SaveGame();
	}
	
	public override void OnBackButton()
	{
		base.OnBackButton();
		// Back opens the pause popup.
		G.App.PushActivity("PauseActivity");
	}
	
}
