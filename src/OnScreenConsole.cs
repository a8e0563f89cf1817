/*
 * Keeps an optional in-game log panel. Write appends a string to textLine, and Draw shows the
 * newest lineCount entries, newest first, in a UI Text. Awake stores the instance in the static g
 * and runs Init. If enableConsoleInBuild is false, Init hides the console camera and canvas;
 * otherwise it finds the child widgets, marks the console initialized and logs "Console Ready".
 * Every public method returns at once while enableConsoleInBuild is false, so the widgets are only
 * touched when the console is enabled. Unity network and level-load callbacks report through
 * Write.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Make Resets of the textLine if you need to.
/// Uses Write() function to write strings to On Screen Console
/// </summary>
public class OnScreenConsole : MonoBehaviour
{
    /// <summary>
    /// Write drops every message while this is false; only the enabled path of Init sets it.
    /// </summary>
    private bool initialized = false;
    public bool enableConsoleInBuild = false;
    public static OnScreenConsole g = null;


	private Text textPanel;
	private Toggle toggle;
	private InputField lineCountText;

	/// <summary>
	/// Number of newest entries Draw shows; LineCountDecrease keeps it at zero or above.
	/// </summary>
	public int lineCount = 5;
    public List<string> textLine;

	void Init ()
	{
		if (enableConsoleInBuild == false)
		{
			GameObject consoleCam = this.transform.Find("ConsoleCam").gameObject;
			consoleCam.SetActive(false);

			GameObject canvas = this.transform.Find("Canvas").gameObject;
			canvas.SetActive(false);
			return;
		}
		textPanel = this.transform.Find("Canvas/ConsoleText").gameObject.GetComponent<Text>();
		toggle    = this.transform.Find("Canvas/ConsoleToggle").gameObject.GetComponent<Toggle>();
		lineCountText = this.transform.Find("Canvas/LineCountSelector").gameObject.GetComponent<InputField>();
        // Must be set before Reset, because Reset writes through Write, which would otherwise
        // discard the "Console Ready" line.
        initialized = true;
        ToggleConsole();
        Reset();
        UpdateLineCountText();
    }


    public void Reset()
    {
        if (enableConsoleInBuild == false)
        {
            return;
        }
		textLine.Clear();
		Write("Console Ready");
    }
    public void UpdateLineCountText()
    {
        if (enableConsoleInBuild == false)
        {
            return;
        }
		lineCountText.text = lineCount.ToString();
    }

    public void Write(string in_string)
    {
        if (enableConsoleInBuild == false)
        {
            return;
        }
		if (!initialized)
        {
            return;
        }
        textLine.Add(in_string);
        Draw();
    }

    public void Draw()
    {
        if (enableConsoleInBuild == false)
        {
            return;
        }
		// Messages still pile up in textLine while the toggle is off. ToggleConsole calls Draw
		// again when it flips, so the panel catches up.
		if (toggle.isOn == false)
			return;

		int last = textLine.Count-1;
        int first = last - lineCount+1;
        if (first < 0)
        {
            first = 0;
        }
        string tempString = string.Empty;
        for (int i = last; i >= first; i--)
        {
            tempString += i +") "+textLine[i] + "\n";
        }
		textPanel.text = tempString;
	}

	public void ToggleConsole()
	{
        if (enableConsoleInBuild == false)
        {
            return;
        }
        textPanel.gameObject.SetActive(toggle.isOn);
        lineCountText.gameObject.SetActive(toggle.isOn);
        Draw();
        UpdateLineCountText();
	}

	public void LineCountIncrease()
	{
        if (enableConsoleInBuild == false)
        {
            return;
        }
		lineCount++;
        UpdateLineCountText();
        Draw();

	}
	public void LineCountDecrease()
	{
        if (enableConsoleInBuild == false)
        {
            return;
        }
		lineCount--;
		// Clamp so the count never goes negative; a negative value would make first pass last and
		// show nothing.
		if (lineCount < 0)
			lineCount = 0;
        UpdateLineCountText();
        Draw();

    }

    void Awake()
    {
        // Any later instance that wakes replaces this static reference.
        OnScreenConsole.g = this;
        DontDestroyOnLoad(transform.gameObject);

		if (initialized == false)
			Init ();
    }

    void OnConnectedToServer()
    {
        Write("Connected to server");
    }

    void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        Write("Disconnected from server: " + info);

    }

    void OnFailedToConnect(NetworkConnectionError error)
    {
        Write("Could not connect to server: " + error);

    }

    void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
        Write("Could not connect to master server: " + info);

    }

    void OnLevelWasLoaded(int level)
    {
        Write("Level loaded: " + level);

    }

    void OnMasterServerEvent(MasterServerEvent msEvent)
    {
        switch (msEvent)
        {
            case MasterServerEvent.HostListReceived:
                Write("Master Server Event: Host list recieved");
                break;

            case MasterServerEvent.RegistrationFailedGameName:
                Write("Master Server Event: Registration Failed - game name");
            break;

            case MasterServerEvent.RegistrationFailedGameType:
                Write("Master Server Event: Registration Failed - game type");
                break;

            case MasterServerEvent.RegistrationFailedNoServer:
                Write("Master Server Event: Registration failed - no server");
                break;

            case MasterServerEvent.RegistrationSucceeded:
                Write("Master Server Event: Registration succeeded");
                break;

        }
    }

    void OnServerInitialized()
    {
        Write("Server initialized and ready");
    }
}
