// Stands in for the player at a phone: taps, button presses and keys given to the game inside a frame, and
// the screen read back as text.
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Pi;

public static class Player
{
	public static void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	/// <summary>
	/// A press on the tile at a board cell (row 0 at the top), where a tile is there with its collider on.
	/// </summary>
	public static bool Tap(int col, int row)
	{
		Unit unit = Tile(col, row);
		if (unit == null)
		{
			return false;
		}
		Engine.Frame(() => unit.SendMessage("OnMouseDown"));
		return true;
	}

	public static Unit Tile(int col, int row)
	{
		return Object.FindObjectsOfType<Unit>().FirstOrDefault(u => u.UnitReference != null && u.collider.enabled && u.TableX == col && u.TableY == row);
	}

	/// <summary>
	/// Presses the named button while its object is active and its collider enabled.
	/// </summary>
	public static bool Click(string name)
	{
		HostButton button = Object.FindObjectsOfType<HostButton>().FirstOrDefault(b => b.name == name && b.collider.enabled);
		if (button == null)
		{
			return false;
		}
		Engine.Frame(button.Click);
		return true;
	}

	public static void Key(KeyCode key)
	{
		Engine.Press(key);
	}

	/// <summary>
	/// The player leaves and closes the game.
	/// </summary>
	public static void Quit()
	{
		Engine.Frame(() =>
		{
			Engine.Broadcast("OnApplicationFocus", false);
			Engine.Broadcast("OnApplicationPause", true);
			Application.Quit();
		});
	}

	public static string Show()
	{
		StringBuilder screen = new StringBuilder();
		PiApp app = Object.FindObjectsOfType<PiApp>().FirstOrDefault();
		screen.AppendLine("Scene: " + Application.loadedLevelName);
		screen.AppendLine("Activity: " + (app != null && app.Top != null ? app.Top.name : "none"));
		screen.AppendLine("Fragments: " + string.Join(", ", Object.FindObjectsOfType<PiMonoFragment>().Select(f => f.name)));
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>().Where(l => l.enabled))
		{
			screen.AppendLine(label.name + ": " + label.text);
		}
		foreach (GUIText text in Object.FindObjectsOfType<GUIText>())
		{
			screen.AppendLine(text.name + ": " + text.text);
		}
		foreach (string text in Engine.GuiLabels)
		{
			screen.AppendLine("GUI: " + text);
		}
		foreach (UISprite bar in Object.FindObjectsOfType<UISprite>())
		{
			screen.AppendLine(bar.name + ": " + bar.fillAmount.ToString("F3"));
		}
		MessageDisplay message = MessageDisplay.Instance;
		screen.AppendLine("Message: " + (message != null && message.gameObject.activeInHierarchy ? message.Label.text : "none"));
		PlayActivity play = Object.FindObjectsOfType<PlayActivity>().FirstOrDefault();
		if (play != null && play.UnitTable != null)
		{
			ShowBoard(screen, play.UnitTable);
		}
		DesignScreen design = Object.FindObjectsOfType<DesignScreen>().FirstOrDefault();
		if (design != null)
		{
			ShowDesign(screen, design);
		}
		return screen.ToString();
	}

	/// <summary>
	/// Picture ids, ".." for an empty cell, [id] for the focused tile and *id* for a flashing hint.
	/// </summary>
	static void ShowBoard(StringBuilder screen, UnitTable table)
	{
		Unit[] units = Object.FindObjectsOfType<Unit>().Where(u => u.UnitReference != null && u.collider.enabled).ToArray();
		for (int row = 0; row < table.NumRow; row++)
		{
			for (int col = 0; col < table.NumCol; col++)
			{
				Unit unit = units.FirstOrDefault(u => u.TableX == col && u.TableY == row);
				if (unit == null)
				{
					screen.Append(" .. ");
				}
				else
				{
					string mark = Field<bool>(unit, "_isHinting") ? "**" : Field<bool>(unit, "_focused") ? "[]" : "  ";
					screen.Append(mark[0] + unit.UnitID.ToString("D2") + mark[1]);
				}
			}
			screen.AppendLine();
		}
	}

	static void ShowDesign(StringBuilder screen, DesignScreen design)
	{
		Vector3 size = design.Background.GetComponent<SpriteRenderer>().sprite.bounds.size;
		screen.AppendLine("Background: " + size.x.ToString("F2") + " x " + size.y.ToString("F2") + " units");
		GameObject[] samples = Field<GameObject[]>(design, "_samples");
		if (samples != null)
		{
			screen.AppendLine("Samples: " + string.Join(" ", samples.Select(s => s.GetComponent<Unit>().UnitID + ":" + Size(s))));
		}
		screen.AppendLine("Tiles: " + string.Join(" ", Object.FindObjectsOfType<Unit>().Where(u => u.UnitReference != null)
			.Select(u => u.UnitID + ":" + Size(u.gameObject)).Distinct()));
	}

	static string Size(GameObject tile)
	{
		Texture2D texture = tile.GetComponent<SpriteRenderer>().sprite.texture;
		return texture.width + "x" + texture.height;
	}

	/// <summary>
	/// Reads a private field, as Unity's inspector shows it.
	/// </summary>
	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}
}
