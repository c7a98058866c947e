/*
 * Loads PNG images from the Design folder under Application.dataPath onto sample units, the play
 * background and one sprite of the play scene, and reloads each image when its file's write time
 * changes. Start records the write time of every PNG in that folder and draws the background.
 * Sample units arrive through the "SamplesCreated" event and are then given their images. Update
 * polls the recorded files every frame. On Space it cycles both cameras' viewport through four
 * fixed sizes and raises "ChangeResolution". Each load waits in a loop until its WWW request is
 * done.
 */
using UnityEngine;
using System.IO;
using Pi;

public class DesignScreen : MonoBehaviour
{
	private float _width, _height;
	public Camera UiCam;
	public GameObject Background;
	public PlayActivity PlayScene;

	private GameObject[] _samples;

	/// <summary>
	/// Selects the next viewport size, from 1 to 4. Start sets it to 1, so the first Space press
	/// gives 800 x 480.
	/// </summary>
	private int type = 2;
	
	private string[] _filePaths;
	
	private System.DateTime[] _lastWriteTimes;
	
	void Start()
	{
		type = 1;
		GetFilePaths();
		RefreshSceneBG();
	}
	
	void OnEnable()
	{
		G.AddEventHandler("SamplesCreated", HandleSamplesCreated);
	}
	
	void OnDisable()
	{
		G.RemoveEventHandler("SamplesCreated", HandleSamplesCreated);
	}
	
	void HandleSamplesCreated(PiEvent e)
	{
		// If Args is not a GameObject array, _samples becomes null and RefreshCharacter logs and
		// returns.
		_samples = e.Args as GameObject[];
		RefreshCharacter();
	}

	void RefreshCharacter()
	{
		string imageDir = "file://" + Application.dataPath + "/Design/";
		if (_samples == null)
		{
			Debug.Log("Null con me no roi");
			return;
		}
		for (int i = 0; i < _samples.Length; i++)
		{
			int unitId = _samples[i].GetComponent<Unit>().UnitID;
			
			// Each sample's file is named "char" plus its UnitID, so UnitID 7 loads char7.png.
			WWW www = new WWW(imageDir + "char" + unitId.ToString() + ".png");
			while (!www.isDone) {};
			Texture2D downloadedTexture = new Texture2D(1, 1, TextureFormat.ARGB32, true);
			www.LoadImageIntoTexture(downloadedTexture);
			// Pixels per unit is width / 63.877 * 100, so every character sprite is 0.63877 world
			// units wide whatever the image width.
			Sprite sp = Sprite.Create(www.texture, new Rect(0,0, downloadedTexture.width, downloadedTexture.height), new Vector2(0.5f, 0.5f), downloadedTexture.width / 63.877f * 100.0f);

			_samples[i].GetComponent<SpriteRenderer>().sprite = sp;
		}
	}
	
	void RefreshOneChar(int unitId)
	{
		string imageDir = "file://" + Application.dataPath + "/Design/";
		if (_samples == null)
			return;
		for (int i = 0; i < _samples.Length; i++)
		{
			int sampleId = _samples[i].GetComponent<Unit>().UnitID;
			
			if (unitId == sampleId)
			{
				WWW www = new WWW(imageDir + "char" + sampleId.ToString() + ".png");
				while (!www.isDone)
				{
				}
				
				// The new pixels go into the texture that the current sprite already uses, so the
				// sprite updates without being recreated.
				www.LoadImageIntoTexture(_samples[i].GetComponent<SpriteRenderer>().sprite.texture);

				break;
			}
		}
	}
	
	void RefreshSceneBG()
	{
		string imageDir = "file://" + Application.dataPath + "/Design/";
		WWW www = new WWW(imageDir + "play_bg.png");
		
		while (!www.isDone) {};
		
		Texture2D tex = www.texture;
		
		// Pixels per unit is height / 512 * 51.2, so the background is always 10 world units tall;
		// for example, a 1024 px high image gives 102.4.
		Sprite sp = Sprite.Create(www.texture, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), tex.height / 512f * 51.2f);
		
		Background.GetComponent<SpriteRenderer>().sprite = sp;
	}
	
	void OnGUI()
	{
		// _width stays 0 until the first Space press, which means no fixed viewport has been set.
		if (_width == 0)
		{
			GUILayout.Label("Res: Autofit");
		}
		else
		{
			GUILayout.Label("Res: " + _width + " x " + _height);
		}
	}
	
	void GetFilePaths()
	{
		// Only the files present when Start runs are watched; PNGs added later are never checked.
		_filePaths = Directory.GetFiles(Application.dataPath + "/Design/", "*.png");
		
		_lastWriteTimes = new System.DateTime[_filePaths.Length];
		
		for (int i = 0; i < _filePaths.Length; i++)
		{
			_lastWriteTimes[i] = File.GetLastWriteTime(_filePaths[i]);
		}
	}
	
	void CheckFileChanged()
	{
		for (int i = 0; i < _filePaths.Length; i++)
		{	
			var currentWriteTime = File.GetLastWriteTime(_filePaths[i]);			
			// Any change in write time, earlier or later, triggers a reload.
			if (_lastWriteTimes[i] != currentWriteTime)
			{
				_lastWriteTimes[i] = currentWriteTime;
				
				OnFileChanged(Path.GetFileName(_filePaths[i]));
			}
		}	
	}
	
	void OnFileChanged(string fileName)
	{	
		if (fileName.Contains("char"))
		{
			// For example, "char12.png" becomes "12.png" and then "12". Convert.ToInt32 throws if
			// what remains is not a number.
			fileName = fileName.Replace("char", string.Empty);
			fileName = fileName.Remove(fileName.IndexOf('.'));
			int unitId = System.Convert.ToInt32(fileName);
			
			Debug.Log(unitId);
			RefreshOneChar(unitId);
		}
		// This check runs on the trimmed name, so a char file, now only digits, cannot match it.
		if (fileName.Contains("play_bg"))
		{
			RefreshSceneBG();
		}
		if (fileName.Contains("back"))
		{
			string imageDir = "file://" + Application.dataPath + "/Design/";
			WWW www = new WWW(imageDir + "back.png");
			while (!www.isDone) {};
			// A fixed entry of the play scene's sprite collection is overwritten in place.
			Sprite back = PlayScene.SpriteCollection.SpriteList[35];
			www.LoadImageIntoTexture(back.texture);
		}
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Space))
		{
			// Together with the increment below, type 1 gives 800x480, 2 gives 1024x600, 3 gives
			// 1280x720 and 4 gives 320x240, and then it wraps back to 1.
			if (type == 4)
			{
				_width = 320;
				_height = 240;
			}
			else if (type == 1)
			{
				_width = 800;
				_height = 480;
			}
			else if (type == 2)
			{
				_width = 1024;
				_height =600;
			}
			else if (type == 3)
			{
				_width = 1280;
				_height = 720;
			}
			
			type++;
			if (type == 5)
				type = 1;
			
			ChangeRes();
		}
		
		CheckFileChanged();
		
	}
	
	void ChangeRes()
	{
		Camera.main.DoClear();
		UiCam.DoClear();
		
		// This is a centred viewport in normalized coordinates. For example, 1280x720 on a
		// 1920x1080 screen gives x = 640 / 2 / 1920 ≈ 0.167, y ≈ 0.167, width ≈ 0.667 and height ≈
		// 0.667.
		Camera.main.rect = new Rect((Screen.width - _width) / 2 / Screen.width,
		                            		(Screen.height - _height) / 2 / Screen.height, 
		                            		_width / Screen.width, 
		                            		_height / Screen.height);
		UiCam.rect = Camera.main.rect;
		G.RaiseEvent("ChangeResolution");
	}
}
