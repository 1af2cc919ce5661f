/*
 * Collects every Unity log message into one static text, newest first. It also turns a dialed
 * digit sequence, or the editor's back-quote key, into a switch that shows or hides developer
 * objects and the debug console. One DebugManager survives scene loads, and the on/off state is
 * kept in SecurePlayerPrefs across starts. In debug builds, each new exception opens a support
 * mail draft filled by the registered UserSupportModule objects.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Linq;
using UnityEngine;

public class DebugManager : MonoBehaviour
{
	public delegate void LogEventHandler( string condition, string stackTrace, LogType type );

	#region Properties

	const string EnableDebugModePKey = "EnableDebugMode";

	const string develCode = "4636633";
	const string releaseCode = "662547";

	[HideInInspector]
	public bool DebugObjectsActive
	{
		get { return _DebugObjectsActive; }
		set
		{
			_DebugObjectsActive = value;
			RefreshDebugObjectsActivity();
		}
	}

	bool _DebugObjectsActive { get; set; }

	/// <summary>
	/// Looks for a DebugManager already in the scene first, and only when none exists creates a
	/// GameObject holding one; the result is cached in _Instance.
	/// </summary>
	public static DebugManager Instance
	{
		get
		{
			if( _Instance == null )
			{
				_Instance = FindObjectOfType( typeof( DebugManager ) ) as DebugManager;

				if( _Instance != null )
				{
					return _Instance;
				}

				GameObject container = new GameObject( "__Debug Manager__" );
				_Instance = container.AddComponent<DebugManager>();
			}

			return _Instance;
		}
	}

	public static string Log { get; private set; }

	#endregion
	#region Fields

	string dialCode = string.Empty;

	int _PrevTouchesCount;

	public bool SaveUnityLog = true;
	public bool DisplayConsoleOnDebugMode = true;
	public bool SendExceptionToSupport = true;
	public bool HashDebugMassageWhenInRelease = true;
	public List<GameObject> DevObjects = new List<GameObject>();

	string _LastExceptionCondition;

	public List<UserSupportModule> UserSupportModules = new List<UserSupportModule>();

	#endregion
	#region Event

	public event LogEventHandler evLog;

	#endregion

	static DebugManager()
	{
		Log = string.Empty;
	}

	#region Unity

	/// <summary>
	/// A later copy points the log callback at the existing manager, moves its developer objects
	/// there and removes itself, so one callback and one module list remain.
	/// </summary>
	void Start()
	{
		if( _Instance != null && _Instance != this )
		{
			Application.RegisterLogCallback( _Instance.CaptureLog );

			Instance.DevObjects.AddRange( DevObjects );

			Instance.RefreshDebugObjectsActivity();

			DestroyImmediate( this, true );

			return;
		}

		Application.RegisterLogCallback( CaptureLog );
		UserSupportModules.Add( new UserSupportModule_GameplayBoard() );
		UserSupportModules.Add( new UserSupportModule_PlayerInfo() );
		UserSupportModules.Add( new UserSupportModule_SystemInfo() );
		UserSupportModules.Add( new UserSupportModule_Log() );
		_Instance = this;
		DontDestroyOnLoad( this );

		// The stored text comes from bool.ToString(), so it reads "True" or "False"; the
		// case-insensitive compare accepts either, and the default leaves debug mode off.
		DebugObjectsActive = SecurePlayerPrefs.GetString( EnableDebugModePKey, "False", Serializer.PKey ).Equals( "true", StringComparison.OrdinalIgnoreCase );
	}

	void Update()
	{
		if( Application.isEditor && Input.GetKeyDown( KeyCode.BackQuote ) )
		{
			DebugObjectsActive = !DebugObjectsActive;
			if( !DebugObjectsActive )
			{
				DebugConsole.Instance.Close();
			}
		}

		if( _PrevTouchesCount != Input.touchCount )
		{
			_PrevTouchesCount = Input.touchCount;
		}
	}

	#endregion

	/// <summary>
	/// Digits accumulate until they equal the code for this build type, and are dropped once they
	/// stop being a prefix of it. Example with "662547": dialing 6, 6, 2 keeps "662"; a following 9
	/// gives "6629", which is not a prefix, so the buffer empties and that 9 is lost too.
	/// </summary>
	public void Dial( string number )
	{
		dialCode += number;

		string checkCode = Debug.isDebugBuild || Application.isEditor ? develCode : releaseCode;

		if( checkCode.Equals( dialCode ) )
		{
			DebugObjectsActive = true;
			dialCode = string.Empty;
		}
		else if( !checkCode.StartsWith( dialCode ) )
		{
			dialCode = string.Empty;
		}
	}

	/// <summary>
	/// With debug info, every module writes into the mail in list order. Without it, only the
	/// system-info module does, and First throws if no such module was added.
	/// </summary>
	public void SendMessageToSupport( bool withDebugInfo = true )
	{
		System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage()
		{
			Subject = "Info",
			Body = string.Empty
		};

		if( withDebugInfo )
		{
			foreach( UserSupportModule module in UserSupportModules )
			{
				module.FillMail( mail );
			}
		}
		else
		{
			UserSupportModules.OfType<UserSupportModule_SystemInfo>().First().FillMail( mail );
		}

		Debug.Log( "Sending mail to support." );
		// EscapeURL turns spaces into '+', so they are rewritten as %20 before the mailto link is
		// built.
		string body = WWW.EscapeURL( mail.Body ).Replace( "+", "%20" ).Trim();
		const string supportEmail = "support@game-studio.example";
		string url = string.Format( "mailto:{0}?subject={1}&body={2}", supportEmail, WWW.EscapeURL( mail.Subject ), body );
		Application.OpenURL( url );
		Debug.Log( "Sent." );
	}

	/// <summary>
	/// Saves the state on every change. The console is only opened here, never closed, which is why
	/// Update closes it when the key turns debug mode off.
	/// </summary>
	void RefreshDebugObjectsActivity()
	{
		foreach( GameObject devObj in DevObjects )
		{
			if( devObj != null )
			{
				devObj.SetActive( _DebugObjectsActive );
			}
		}

		SecurePlayerPrefs.SetString( EnableDebugModePKey, _DebugObjectsActive.ToString(), Serializer.PKey );

		if( DisplayConsoleOnDebugMode && _DebugObjectsActive )
		{
			if( DebugConsole.Instance == null )
			{
				Debug.LogError( "DebugConsole not created." );
			}
			else
			{
				DebugConsole.Instance.IsOpen = _DebugObjectsActive;
			}
		}
	}

	/// <summary>
	/// Each message is inserted at the front of Log. A mail is sent only when an exception's text
	/// differs from the previous exception, so a repeating exception opens one draft until a
	/// different one occurs.
	/// </summary>
	void CaptureLog( string condition, string stackTrace, LogType type )
	{
		// Ak je to exception chytí sa to.
		if( Debug.isDebugBuild && SendExceptionToSupport && type == LogType.Exception )
		{
			Log = Log.Insert( 0, "========================\n" + type + " : " + condition + " \n StackTrace : \n " + stackTrace + "========================\n" );

			
				if( _LastExceptionCondition != condition )
				{
					_LastExceptionCondition = condition;
					
					SendMessageToSupport( true );
				}
		}
		else
		{
			Log = Log.Insert( 0, type + " : " + condition + "\n" );
		}


		if( evLog != null )
		{
			evLog( condition, stackTrace, type );
		}
	}

	#region Singleton

	static DebugManager _Instance;

	#endregion
}

#region DEPRICATED

namespace Core.Debug
{
	/// <summary>
	/// Averages timeScale divided by frame time over each interval, and Update must be run as a
	/// coroutine. Example: in a later interval, ten 0.05 s frames at timeScale 1 add 20 each,
	/// giving 200/10, so Current is 20.
	/// </summary>
	public class FPSCounter
	{
		public float UpdateInterval = 0.5f;
		float _Accum;
		int _Frames = 1;
		float _Timeleft;
		float _Delta;

		public FPSCounter()
		{
			_Timeleft = UpdateInterval;
		}

		public float Current { get; private set; }

		public System.Collections.IEnumerator Update()
		{
			yield return null;

			while( true )
			{
				_Delta = Time.deltaTime;

				_Timeleft -= _Delta;
				_Accum += Time.timeScale / _Delta;
				++_Frames;

				// Interval ended - update value and start new interval
				if( _Timeleft <= 0.0 )
				{
					Current = _Accum / _Frames;
					_Timeleft = UpdateInterval;
					_Accum = 0.0F;
					_Frames = 0;
				}

				yield return null;
			}
		}
	}
}
#endregion

#region UserSupportModule

/// <summary>
/// FillMail does nothing unless a subclass overrides it, and GetName falls back to the runtime type
/// name.
/// </summary>
public class UserSupportModule
{
	public virtual string GetName()
	{
		return "Unknown. Type : " + GetType().Name;
	}

	public virtual void FillMail( System.Net.Mail.MailMessage mail ) { }
}

#endregion
