<%@ WebService Language="C#" Class="Codeduel" %>
// Stand-in for the contest server (a game's server, not rebuilt): answers the two calls that
// CodeDuel.ch._alvalia.Codeduel makes. StartTestGame plays one short game against the player.
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Services;
using System.Xml.Serialization;

[XmlType(Namespace="http://tempuri.org/")]
public enum GameOptions { Rock, Paper, Scissors, NotAssigned }

[WebService(Namespace="http://tempuri.org/")]
public class Codeduel : WebService
{
	static Random random = new Random();

	[WebMethod]
	public void GetOptions(GameOptions pOptions)
	{
	}

	[WebMethod]
	public void StartTestGame(string pUrlRemotePlayer)
	{
		int gameId = random.Next(100000);
		int playerWins = 0, ownWins = 0;
		Call(pUrlRemotePlayer, "ShakeHands", "<gameId>" + gameId + "</gameId>");
		for (int turn = 0; turn < 10; turn++)
		{
			string answer = Call(pUrlRemotePlayer, "TakeTurn", "<gameId>" + gameId + "</gameId>");
			GameOptions theirs = (GameOptions)Enum.Parse(typeof(GameOptions), Regex.Match(answer, "<TakeTurnResult>(\\w+)<").Groups[1].Value);
			GameOptions mine = (GameOptions)random.Next(3);
			// Each move beats the one before it in Rock, Paper, Scissors.
			if (theirs == (GameOptions)(((int)mine + 1) % 3)) playerWins++;
			else if (mine == (GameOptions)(((int)theirs + 1) % 3)) ownWins++;
			Call(pUrlRemotePlayer, "ReceiveTurnFeedback", "<opponentOption>" + mine + "</opponentOption><gameId>" + gameId + "</gameId>");
		}
		Call(pUrlRemotePlayer, "ReceiveGameFeedback", "<youWin>" + (playerWins > ownWins ? "true" : "false") + "</youWin><gameId>" + gameId + "</gameId>");
	}

	static string Call(string url, string method, string parameters)
	{
		WebClient client = new WebClient();
		client.Headers["Content-Type"] = "text/xml; charset=utf-8";
		client.Headers["SOAPAction"] = "\"http://tempuri.org/" + method + "\"";
		return client.UploadString(url, "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
			+ method + " xmlns=\"http://tempuri.org/\">" + parameters + "</" + method + "></soap:Body></soap:Envelope>");
	}
}
