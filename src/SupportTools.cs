/*
 * Builds the sections of a support e-mail. Each module subclasses UserSupportModule, gives a
 * display name and appends its own text block to the MailMessage body, so each one adds to
 * whatever earlier modules wrote. The modules cover the debug log, player and level-configuration
 * values, device and network details, and a text picture of the current gameplay board.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Mail;
using UnityEngine;
using System.Linq;

public class UserSupportModule_Log : UserSupportModule
{
	public override string GetName ()
	{
		return "Log";
	}

	public override void FillMail (System.Net.Mail.MailMessage mail)
	{
		string body = string.Empty;
		
		body +=  "\n\n________LOG________\n";
		// Development builds append the log as readable text. Other builds append it as Base64 of
		// its UTF-8 bytes, with line breaks inserted so the body keeps short lines.
		if (Debug.isDebugBuild)
		{
			body += DebugManager.Log.ToStringSafe();
		}
		else
		{
			body += Convert.ToBase64String(Encoding.UTF8.GetBytes(DebugManager.Log.ToStringSafe()), Base64FormattingOptions.InsertLineBreaks);
		}

		mail.Body += body;
	}		
}

class UserSupportModule_PlayerInfo : UserSupportModule
{
	public override string GetName (){return "Player info";}
	
	public override void FillMail (System.Net.Mail.MailMessage mail)
	{
		string body = string.Empty;
		
		body +=  "\n\n________PLAYER INFO________\n";
	
		
		// The FID is read from secure prefs using Serializer.PKey; an empty string is written when
		// no value is stored.
		body += "FID: " + SecurePlayerPrefs.GetString("FID", string.Empty, Serializer.PKey) + "\n";
		body += "GOLD: " + ProgressManager.Instance.PlayerDataXml.Gold + "\n";
	
	
		body += "LEVELS CurrentVersion: " + LevelsManager.LevelConf.CurrentVersion + "\n";
		body += "LEVELS ComatibilityId : " + LevelsManager.LevelConf.ComatibilityId + "\n";
		mail.Body += body;
	}

}

class UserSupportModule_SystemInfo : UserSupportModule
{
	public override string GetName ()
	{
		return "System info";
	}

	public override void FillMail (System.Net.Mail.MailMessage mail)
	{
		string body = string.Empty;

		body +=  "\n\n________DEVICE INFO________\n";
		
		
			// GetIP makes a blocking web request, so this section waits on the network before the
			// rest of the lines are added.
			body += "IP: " + GetIP() + "\n";
			body += "Device ID:"+SystemInfo.deviceUniqueIdentifier+"\n";
			body += "MNC: "+LORLEZAExternalPluginsWrapper.GetMNC()+"\n";
			body += "MMC: "+LORLEZAExternalPluginsWrapper.GetMMC()+"\n";
			body += "MANUFACTURER: "+LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.MANUFACTURER, true)+"\n";
			body += "BRAND: "+LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.BRAND, true)+"\n";
			body += "MODEL: "+LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.MODEL, true)+"\n";
			body += "PRODUCT: "+LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.PRODUCT, true)+"\n";
			body += "DEVICE: "+LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.DEVICE, true)+"\n";
			body += "RELEASE: "+LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.RELEASE, true)+"\n";
			body += "SDK_INT: "+LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.SDK_INT, true)+"\n";
			body += "BUNDLE_ID: "+LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.BUNDLE_ID, true)+"\n";
			body += "BUNDLE_VERSION: "+LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.BUNDLE_VERSION, true)+"\n";
			// The revision and build-profile lines are fixed text, identical in every mail sent
			// from the same build.
			body += "REVISION: 16ae6b0a8d2eaa01bd793659cbec037da20efcdb\n";
			body += "OS: "+SystemInfo.operatingSystem+"\n";
			body += "BUILD_PROFILE: NPJ RELEASE (LORLEZA-ANDROID-GOOGLE)\n";
	
		mail.Body += body;
	}

	/// <summary>
	/// Downloads the device's outward-facing address as plain text from an external echo service
	/// and returns it only if it parses as an IP address. Any other reply gives the loopback
	/// address 127.0.0.1. Exceptions thrown by the download are not handled here and pass up to
	/// FillMail's caller.
	/// </summary>
	public static string GetIP()
	{
		string ip = string.Empty;
		
		WebClient ipRequest = new WebClient();
		ip = (ipRequest.DownloadString("http://icanhazip.com").Trim(new char[]{'\r', '\n'}));
		
		IPAddress address;
		
		if (IPAddress.TryParse(ip, out address))
		{
			return ip;
		}
		else
		{
			return "127.0.0.1";
		}
	}
}

class UserSupportModule_GameplayBoard : UserSupportModule
{
    private static Dictionary<string, int> S_NameIndex = new Dictionary<string, int>() 
    { 

    };

    private static Dictionary<string, int> S_ObstacleIndex = new Dictionary<string, int>()
    {

    };

    public override string GetName() { return "GameplayBoard"; }

    public override void FillMail(System.Net.Mail.MailMessage mail)
    {
        // Uses the first active Level found. When there is none, for example outside gameplay,
        // nothing at all is appended to the mail.
        Level level = UnityEngine.Object.FindObjectsOfType<Level>().FirstOrDefault();
        if (level == null) return;

        string body = string.Empty;

        body += "________LEVEL INFO________\n";
        body += "Level: " + ProgressManager.Instance.LevelDataXML.LevelInfo.Name + "\n";
        body += "Moves: " + level.CurrentMoves + "\n";

        string modes = string.Empty;
        // Each game-mode key goes on its own line after "Modes: ".
        foreach (var mode in level.gameModes.Keys)
        {
            modes += mode + "\n";
        }

        body +=  "Modes: " + modes;
        body += "Goals counted:\n";
        // Goal counts are numbered from 1 in list order.
        for (int i = 0; i < level.gameplay.GoalsAmount.Count; i++)
        {
            body += "   " + (i + 1) + ". " + level.gameplay.GoalsAmount[i] + "\n";
        }

        string boardInfo = "\nBoard:\n\n";
        // The second index runs from 7 down to 0, one text row each, and the first index runs from
        // 0 to 7 along a row. Cells outside 0..7 on either index are never printed.
        for (int i = 7; i >= 0; i--)
        {
            for (int j = 0; j <= 7; j++)
            {
                if (level.levelBoard.board[j,i] != null)
                {
                    // When a cell has a spider web, it prints S even if a hatch is also present;
                    // otherwise it prints H. The letter of the basic piece follows in parentheses,
                    // so a grass piece under a web gives "S(C)". Other pieces covered this way
                    // print only the trailing single space.
                    if (level.levelBoard.SpiderWebs[j,i] != null || level.levelBoard.hatches[j,i] != null)
                    {
                        string web = level.levelBoard.SpiderWebs[j,i] != null ? "S" : "H";
                        // The names include the "(Clone)" suffix that Unity adds to instantiated
                        // prefabs, so a renamed object would not match any case.
                        switch (level.levelBoard.board[j, i].name)
                        {
                            case "1_dune(Clone)":  boardInfo += web + "(A)"; break;
                            case "2_ruins(Clone)": boardInfo += web + "(B)"; break;
                            case "3_grass(Clone)": boardInfo += web + "(C)"; break;
                            case "4_gem(Clone)":   boardInfo += web + "(D)"; break;
                            case "5_tree(Clone)":  boardInfo += web + "(E)"; break;
                            default:               break;
                        }

                        boardInfo += " ";
                    }
                    else
                    {
                        // Most pieces map to a three-character code; Block and Slide both print
                        // "___". Unrecognised names print the five-character "_ ? _", which widens
                        // that row.
                        switch (level.levelBoard.board[j, i].name)
                        {
                            case "1_dune(Clone)":        boardInfo += "_A_"; break;
                            case "2_ruins(Clone)":       boardInfo += "_B_"; break;
                            case "3_grass(Clone)":       boardInfo += "_C_"; break;
                            case "4_gem(Clone)":         boardInfo += "_D_"; break;
                            case "5_tree(Clone)":        boardInfo += "_E_"; break;
                            case "Block(Clone)":         boardInfo += "___"; break;
                            case "Slide(Clone)":         boardInfo += "___"; break;
                            case "Ghost(Clone)":         boardInfo += "_G_"; break;
                            case "ground_1(Clone)":      boardInfo += "G_1"; break;
                            case "ground_2(Clone)":      boardInfo += "G_2"; break;
                            case "ground_3(Clone)":      boardInfo += "G_3"; break;
                            case "ground_gold(Clone)":   boardInfo += "G_G"; break;
                            case "ground_silver(Clone)": boardInfo += "G_S"; break;
                            case "Hatch(Clone)":         boardInfo += "_H_"; break;
                            case "key(Clone)":           boardInfo += "_K_"; break;
                            case "keyHole(Clone)":       boardInfo += "K_H"; break;
                            case "log(Clone)":           boardInfo += "LOG"; break;
                            case "Log_empty(Clone)":     boardInfo += "L_E"; break;
                            case "Mirror(Clone)":        boardInfo += "MRR"; break;
                            case "MirrorEnd(Clone)":     boardInfo += "M_E"; break;
                            case "MirrorStart(Clone)":   boardInfo += "M_S"; break;
                            case "nugget(Clone)":        boardInfo += "NGT"; break;
                            case "obstacle(Clone)":      boardInfo += "OBS"; break;
                            case "placeholder(Clone)":   boardInfo += "_P_"; break;
                            case "sameKiller(Clone)":    boardInfo += "S_K"; break;
                            case "shuffler(Clone)":      boardInfo += "SHF"; break;
                            case "spider(Clone)":        boardInfo += "SPD"; break;
                            case "Spiderweb(Clone)":     boardInfo += "S_W"; break;
                            case "Torch(Clone)":         boardInfo += "_T_"; break;
                            case "universal(Clone)":     boardInfo += "_U_"; break;
                            case "Sigil(Clone)":         boardInfo += "SGL"; break;
                            case "bottlev(Clone)":       boardInfo += "B_v"; break;
                            case "bottleh(Clone)":       boardInfo += "B_h"; break;

                            default: boardInfo += "_ ? _"; break;
                        }

                        // Uncovered cells are followed by two spaces, while covered cells get one,
                        // so columns in a row can drift out of line.
                        boardInfo += "  ";
                    }
                }
                else
                    boardInfo += "_#_";
            }
            // Each board row ends with a blank line to keep the rows visually apart in the mail.
            boardInfo += "\n\n";
        }

        body += boardInfo;

        mail.Body += body;
    }
}
