/*
 * Plays rock-paper-scissors as a SOAP web service, with each game identified by an integer game
 * id. ShakeHands resets that game's entries in the shared static tables and picks a fresh log
 * file. TakeTurn then picks a move from the opponent's move counts so far, and ReceiveTurnFeedback
 * records the opponent's move and scores the round. ReceiveGameFeedback only logs the final
 * outcome. ShakeHands must run first for a game id, because the other methods cast the stored
 * table values directly.
 */
namespace CodeDuel
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Web;
	using System.Web.Services;    
	using System.IO;    
	using CodeDuel.ch._alvalia;

	public class Player : System.Web.Services.WebService
	{
		/// <summary>
		/// A new Player is built for each web request. So the log directory path is resolved
		/// relative to the application and created if missing on every call.
		/// </summary>
		public Player()
		{
			//CODEGEN: This call is required by the ASP.NET Web Services Designer
			InitializeComponent();

			LogDir = Server.MapPath("log")+"/";
			if (!Directory.Exists(LogDir)) Directory.CreateDirectory(LogDir);

			LogFilenamePrefix = "game";
			LogFilenameExtension = ".txt";
		}

		private string LogDir;
		private string LogFilenamePrefix;
		private string LogFilenameExtension;

		/// <summary>
		/// These are static so they survive between requests. The instance fields above are rebuilt
		/// on every call. Games run on several threads at once, so each table is synchronized.
		/// </summary>
		private static Hashtable LogFiles = Hashtable.Synchronized(new Hashtable());
		/// <summary>
		/// Holds the number of turns taken per game id as an int.
		/// </summary>
		private static Hashtable TurnCounts = Hashtable.Synchronized(new Hashtable());
		/// <summary>
		/// Holds the GameOptions value this player chose most recently per game, which
		/// ReceiveTurnFeedback scores against. ShakeHands seeds it with an empty string.
		/// </summary>
		private static Hashtable MyLastTurn = Hashtable.Synchronized(new Hashtable());
		private static Hashtable MyWins = Hashtable.Synchronized(new Hashtable());
		private static Hashtable OpponentWins = Hashtable.Synchronized(new Hashtable());
		/// <summary>
		/// Holds the opponent's move tallies per game as one "rock:paper:scissors" string, starting
		/// at "0:0:0".
		/// </summary>
		private static Hashtable OpponentOptionCounts = Hashtable.Synchronized(new Hashtable());

		#region Component Designer generated code
		
		//Required by the Web Services Designer 
		private IContainer components = null;
				
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		
		#endregion
		
		#region player methods

		[WebMethod]
		public void ShakeHands(int gameId)
		{
			// Removing before adding lets a repeated handshake for the same id restart the game
			// instead of throwing on a duplicate key.
			if (LogFiles.ContainsKey(gameId)) LogFiles.Remove(gameId);
			DateTime now = DateTime.Now;
			// Builds a name shaped like yyyyMMddHHmmss_game{id}.txt, so game 7 ends in
			// "_game7.txt". Any existing file of that exact name is deleted, so each handshake
			// starts with an empty log.
			String logFile = now.Year.ToString()+now.Month.ToString().PadLeft(2,'0')+now.Day.ToString().PadLeft(2,'0')+now.Hour.ToString().PadLeft(2,'0')+now.Minute.ToString().PadLeft(2,'0')+now.Second.ToString().PadLeft(2,'0')+"_"+LogFilenamePrefix+gameId+LogFilenameExtension;
			LogFiles.Add(gameId,logFile);
			if (File.Exists(LogDir+logFile)) File.Delete(LogDir+logFile);

			if (TurnCounts.ContainsKey(gameId)) TurnCounts.Remove(gameId);
			TurnCounts.Add(gameId,0);

			if (MyLastTurn.ContainsKey(gameId)) MyLastTurn.Remove(gameId);
			MyLastTurn.Add(gameId,"");

			if (MyWins.ContainsKey(gameId)) MyWins.Remove(gameId);
			MyWins.Add(gameId,0);

			if (OpponentWins.ContainsKey(gameId)) OpponentWins.Remove(gameId);
			OpponentWins.Add(gameId,0);

			if (OpponentOptionCounts.ContainsKey(gameId)) OpponentOptionCounts.Remove(gameId);
			OpponentOptionCounts.Add(gameId,"0:0:0");

			Log("Handshake",gameId,true,true);
		}

		[WebMethod]
		public GameOptions TakeTurn(int gameId)
		{
			GameOptions myOption;
			// A new Random is made per call, so it is seeded from a new Guid's hash. Seeds taken
			// from the clock would let calls in the same tick produce the same move.
			Random random = new Random(Guid.NewGuid().GetHashCode());

			int turnCount = (int)TurnCounts[gameId]+1;
			TurnCounts[gameId] = turnCount;											// turn counting

			int allCount, rockCount, paperCount, scissorsCount;
			String optionCounts = (String)OpponentOptionCounts[gameId];				// logging opponent's option
			String[] optionPortions = optionCounts.Split(':'); 
			rockCount    = Convert.ToInt16(optionPortions[0]);
			paperCount   = Convert.ToInt16(optionPortions[1]);
			scissorsCount= Convert.ToInt16(optionPortions[2]);
			allCount = rockCount+paperCount+scissorsCount;

			int rockP, paperP, scissorsP, rand;
			// With fewer than five opponent moves on record, the move is uniformly random. The
			// weights are logged as zero.
			if (allCount<5){														// stupid ki phase
				rockP=paperP=scissorsP=0;
				rand = random.Next(3);
				switch (rand)
				{
					case 0:	myOption = GameOptions.Rock; break;
					case 1:	myOption = GameOptions.Paper; break;
					case 2:	myOption = GameOptions.Scissors; break;
					default:myOption = GameOptions.NotAssigned; break;
				}
			} 
			else { 																	// smart ki ^^
				// Each weight is the opponent's share of that move as a percentage, and scissors
				// takes the remainder so the three sum to 100. For "3:1:1", rockP=60, paperP=20
				// and scissorsP=20. A roll of 0–59 plays Paper, which beats the expected rock,
				// 60–79 plays Scissors, and 80–99 plays Rock.
				rockP    = (int)Math.Round(rockCount*100.0/allCount);
				paperP   = (int)Math.Round(paperCount*100.0/allCount);
				scissorsP= 100-rockP-paperP;
				rand = random.Next(100);
				if      (rand>=0    && rand<rockP)     myOption = GameOptions.Paper;		//... turns are so predictable...
				else if (rand>=rockP&& rand<rockP+paperP) myOption = GameOptions.Scissors;
				else					              myOption = GameOptions.Rock;
			}
			MyLastTurn[gameId]=myOption;											// save last turn
			// Writes the first half of this turn's log line with no newline. ReceiveTurnFeedback
			// appends the opponent's move, the result and the score, then ends the line.
			Log(turnCount.ToString().PadRight(2) + ": ",gameId,true,false);	// logging stuff
			Log("OOC(" + optionPortions[0].PadLeft(2) + ":" + optionPortions[1].PadLeft(2) + ":" + optionPortions[2].PadLeft(2) + ") ",gameId,false,false);	// logging stuff
			Log("W(" + rockP.ToString().PadLeft(2) + ":" + paperP.ToString().PadLeft(2) + ":" + scissorsP.ToString().PadLeft(2) + ") ",gameId,false,false);	// logging stuff
			Log("Rand(" + rand.ToString().PadLeft(2) + ") ",gameId,false,false);	// logging stuff
			Log(myOption.ToString().PadRight(10),gameId,false,false);	// logging stuff

			return myOption;
		}

		[WebMethod]
		public void ReceiveTurnFeedback(GameOptions opponentOption, int gameId)
		{
			// {her-,my}option || W/D/L
			// R,R,D            || =/=/=
			// P,P,D            || =/=/=
			// S,S,D            || =/=/=

			// R,P,W/L          || -/+/-
			// P,S,W/L          || -/+/-
			// S,R,W/L          || -/+/-

			// R,S,W/L          || +/-/-
			// P,R,W/L          || +/-/-
			// S,P,W/L          || +/-/-

			// -,-,-            || -/-/=

			int newOptionCount, myWins, opponentWins;
			String optionCounts = (String)OpponentOptionCounts[gameId];				// logging opponent's option
			String[] optionPortions = optionCounts.Split(':'); 
			// Adds one to the opponent's tally for the move played. NotAssigned matches no case,
			// so it changes no count.
			switch (opponentOption)
			{
				case GameOptions.Rock: newOptionCount = Convert.ToInt16(optionPortions[0])+1; optionPortions[0]=newOptionCount.ToString(); break;
				case GameOptions.Paper: newOptionCount = Convert.ToInt16(optionPortions[1])+1; optionPortions[1]=newOptionCount.ToString(); break;
				case GameOptions.Scissors: newOptionCount = Convert.ToInt16(optionPortions[2])+1; optionPortions[2]=newOptionCount.ToString(); break;
			}
			OpponentOptionCounts[gameId]=optionPortions[0]+":"+optionPortions[1]+":"+optionPortions[2];

			string result = "?";
			// Scores my last move against the opponent's. "+" is my win, "-" is a loss and "=" is
			// a draw. An opponent's NotAssigned counts as my win unless my move was also
			// NotAssigned.
			switch ((GameOptions)MyLastTurn[gameId])
			{
				case GameOptions.Rock:
					switch (opponentOption)
					{
						case GameOptions.Rock: result = "="; break;
						case GameOptions.Paper: result = "-"; break;
						case GameOptions.Scissors: result = "+"; break;
						case GameOptions.NotAssigned: result = "+"; break;
					}
					break;
				case GameOptions.Paper: 
					switch (opponentOption)
					{
						case GameOptions.Rock: result = "+"; break;
						case GameOptions.Paper: result = "="; break;
						case GameOptions.Scissors: result = "-"; break;
						case GameOptions.NotAssigned: result = "+"; break;
					}
					break;
				case GameOptions.Scissors:
					switch (opponentOption)
					{
						case GameOptions.Rock: result = "-"; break;
						case GameOptions.Paper: result = "+"; break;
						case GameOptions.Scissors: result = "="; break;
						case GameOptions.NotAssigned: result = "+"; break;
					}
					break;
				case GameOptions.NotAssigned:
					switch (opponentOption)
					{
						case GameOptions.Rock: result = "-"; break;
						case GameOptions.Paper:  result = "-"; break;
						case GameOptions.Scissors: result = "-"; break;
						case GameOptions.NotAssigned: result = "="; break;
					}
					break;
			}

			// Only the side that won has its count written back, so a draw leaves both totals
			// unchanged.
			myWins = (int)MyWins[gameId];											// winning counting
			if (result.Equals("+")) {myWins++;
				MyWins[gameId]=myWins;}
			opponentWins = (int)OpponentWins[gameId];
			if (result.Equals("-")) {opponentWins++;
				OpponentWins[gameId]=opponentWins;}

			Log(" - " + opponentOption.ToString().PadRight(10),gameId,false,false);	// logging stuff
			Log(result + " ",gameId,false,false);	// logging stuff
			Log(myWins.ToString().PadLeft(2) + " : " + opponentWins.ToString().PadLeft(2),gameId,false,true);	// logging stuff
		}

		[WebMethod]
		public void ReceiveGameFeedback(bool youWin, int gameId)
		{
			// Starts a dated line and ends it, so the game result sits on its own line in the log.
			Log("GameFeedback: "+youWin.ToString(),gameId,true,true);
		}
		
		#endregion

		#region log

		/// <summary>
		/// Appends text to the game's log file. It opens and closes the file on each call, prefixes
		/// a timestamp when writeDate is set, and ends the line with CRLF when writeNewline is set.
		/// Any exception, such as an unknown game id or an IO error, is swallowed and reported as
		/// false. None of the callers check that value.
		/// </summary>
		private bool Log(String str, int gameId, bool writeDate, bool writeNewline)
		{
			DateTime now = DateTime.Now;
			String date = "["+now.Year.ToString()+"."+now.Month.ToString().PadLeft(2,'0')+"."+now.Day.ToString().PadLeft(2,'0')+"-"+now.Hour.ToString().PadLeft(2,'0')+":"+now.Minute.ToString().PadLeft(2,'0')+":"+now.Second.ToString().PadLeft(2,'0')+"]";
			try
			{
				String logFile = (String)LogFiles[gameId];
				StreamWriter sw = File.AppendText(LogDir+logFile);
				sw.Write((writeDate?date:"")+" "+str+(writeNewline?"\r\n":""));
				sw.Close();
			}
			catch
			{
				return false;
			}
			return true;
		}

		#endregion
	}
}
