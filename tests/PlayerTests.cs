using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

// Does what the contest server does: SOAP calls to Player.asmx on the host that test.sh starts,
// then reads the game's log under src/log/.
public class PlayerTests
{
	const string Host = "http://127.0.0.1:8080/player/";
	/// <summary>
	/// Climbs four directories up from the test output folder to reach src/log.
	/// </summary>
	static readonly string LogDir = Path.Combine(AppContext.BaseDirectory, "../../../../src/log");
	static readonly HttpClient Http = new HttpClient();
	static readonly Random Random = new Random();
	/// <summary>
	/// xUnit builds a new instance for each test, so each test draws a fresh id from 1000000 to
	/// 1999999.
	/// </summary>
	readonly int gameId = Random.Next(1000000, 2000000);
	static readonly string[] Moves = { "Rock", "Paper", "Scissors" };

	static string Call(string method, string parameters)
	{
		var request = new HttpRequestMessage(HttpMethod.Post, Host + "Player.asmx");
		request.Headers.Add("SOAPAction", "\"http://tempuri.org/" + method + "\"");
		request.Content = new StringContent("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
			+ method + " xmlns=\"http://tempuri.org/\">" + parameters + "</" + method + "></soap:Body></soap:Envelope>", System.Text.Encoding.UTF8, "text/xml");
		var response = Http.Send(request);
		string body = response.Content.ReadAsStringAsync().Result;
		// Passing the body as the message shows the SOAP fault text when a call fails.
		Assert.True(response.IsSuccessStatusCode, body);
		return body;
	}

	void ShakeHands() => Call("ShakeHands", $"<gameId>{gameId}</gameId>");
	/// <summary>
	/// Returns an empty string if the response has no TakeTurnResult word.
	/// </summary>
	string TakeTurn() => Regex.Match(Call("TakeTurn", $"<gameId>{gameId}</gameId>"), "<TakeTurnResult>(\\w+)<").Groups[1].Value;
	void Feedback(string move) => Call("ReceiveTurnFeedback", $"<opponentOption>{move}</opponentOption><gameId>{gameId}</gameId>");

	/// <summary>
	/// Names start with a 14-digit timestamp, so ordinal sorting puts the newest log for this id
	/// last.
	/// </summary>
	string[] Log() => File.ReadAllLines(Directory.GetFiles(LogDir, $"*_game{gameId}.txt").OrderBy(f => f).Last());

	// The move that beats the given one.
	static string Beating(string move) => Moves[(Array.IndexOf(Moves, move) + 1) % 3];

	[Fact]
	public void ShakeHandsStartsTheGameLog()
	{
		ShakeHands();
		Assert.Matches(@"^\d{14}_game" + gameId + @"\.txt$", Path.GetFileName(Directory.GetFiles(LogDir, $"*_game{gameId}.txt").Single()));
		Assert.Matches(@"^\[\d{4}\.\d\d\.\d\d-\d\d:\d\d:\d\d\] Handshake$", Log().Single());
	}

	[Fact]
	public void TakeTurnPlaysAMoveAndLogsIt()
	{
		ShakeHands();
		string move = TakeTurn();
		Assert.Contains(move, Moves);
		Feedback("Rock");
		// Counters are still zero on turn 1, and Rand shows a single digit.
		Assert.Matches(@"\] 1 :  OOC\( 0: 0: 0\)  W\( 0: 0: 0\)  Rand\( \d\)  " + move + " ", Log()[1]);
	}

	[Fact]
	public void ReceiveTurnFeedbackCountsTheOpponentsMove()
	{
		ShakeHands();
		TakeTurn();
		Feedback("Scissors");
		TakeTurn();
		Feedback("Paper");
		// Turn 1's Scissors appears in the third OOC slot on turn 2's line, and " - Paper " is
		// turn 2's opponent move.
		Assert.Contains("OOC( 0: 0: 1)", Log()[2]);
		Assert.Contains(" - Paper ", Log()[2]);
	}

	[Fact]
	public void ReceiveGameFeedbackLogsTheResult()
	{
		ShakeHands();
		Call("ReceiveGameFeedback", $"<youWin>true</youWin><gameId>{gameId}</gameId>");
		Assert.EndsWith("] GameFeedback: True", Log().Last());
	}

	[Fact]
	public void RepeatedShakeHandsResetsTheGame()
	{
		ShakeHands();
		TakeTurn();
		Feedback("Rock");
		ShakeHands();
		TakeTurn();
		Feedback("Paper");
		string[] log = Log();
		// Only the handshake and one turn remain, so the second handshake started the log afresh.
		Assert.Equal(2, log.Length);
		Assert.Matches(@"\] 1 :  OOC\( 0: 0: 0\).* - Paper .*  [01] :  [01]$", log[1]);
	}

	[Fact]
	public void AfterFiveRocksTakeTurnAlwaysAnswersPaper()
	{
		ShakeHands();
		for (int turn = 0; turn < 5; turn++) { TakeTurn(); Feedback("Rock"); }
		for (int turn = 0; turn < 5; turn++) { Assert.Equal("Paper", TakeTurn()); Feedback("Rock"); }
		// Index 6 is the first turn after five Rocks.
		Assert.Contains("W(100: 0: 0)", Log()[6]);
	}

	[Fact]
	public void TurnResultAndTalliesFollowTheTable()
	{
		ShakeHands();
		int mine = 0, theirs = 0;
		// Opponent draws, loses, then wins, so each symbol and each tally shows.
		foreach (string outcome in new[] { "=", "+", "-", "-" })
		{
			string move = TakeTurn();
			// For "+", Beating(Beating(Rock)) is Scissors, which my Rock beats; for "-", the
			// opponent plays the move that beats mine.
			Feedback(outcome == "=" ? move : outcome == "-" ? Beating(move) : Beating(Beating(move)));
			if (outcome == "+") mine++;
			if (outcome == "-") theirs++;
			// Tallies are right-aligned to width 2, for example " -   0 :  2" after two losses.
			Assert.EndsWith($" {outcome}  {mine,2} : {theirs,2}", Log().Last());
		}
	}

	[Fact]
	public void OpponentsNotAssignedIsMyWinAndIsNotCounted()
	{
		ShakeHands();
		TakeTurn();
		Feedback("NotAssigned");
		Assert.EndsWith(" +   1 :  0", Log()[1]);
		TakeTurn();
		Assert.Contains("OOC( 0: 0: 0)", Log()[2]);
	}

	[Fact]
	public async System.Threading.Tasks.Task TestGamePageStartsAPracticeGame()
	{
		var before = Directory.GetFiles(LogDir);
		string page = await Http.GetStringAsync(Host + "TestGame.aspx");
		// Copies the hidden fields whose names start with "__" so the postback is accepted along
		// with the button value.
		var form = Regex.Matches(page, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
		form["buttonStartTestGame"] = "Start test game";
		var response = await Http.PostAsync(Host + "TestGame.aspx", new FormUrlEncodedContent(form));
		Assert.True(response.IsSuccessStatusCode);
		// Finds the new game's file by comparing the listing with the one taken before the post.
		string[] log = File.ReadAllLines(Directory.GetFiles(LogDir).Except(before).Single());
		Assert.EndsWith("] Handshake", log[0]);
		// The regex allows "10:" with no space and one- or two-digit tallies, so all ten turns
		// match.
		Assert.Equal(10, log.Count(line => Regex.IsMatch(line, @"\] \d+ ?:  OOC.* - \w+ +[-+=]  +\d+ :  ?\d+$")));
		Assert.Matches(@"\] GameFeedback: (True|False)$", log.Last());
	}
}
