/*
 * Serves a page with one button that starts a test game. Clicking it builds the absolute URL of
 * this application's Player service from the request's server variables and passes it to the
 * remote CodeDuel service through the Codeduel client.
 */
namespace CodeDuel
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using CodeDuel.ch._alvalia;

	public class TestGame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button buttonStartTestGame;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.buttonStartTestGame.Click += new System.EventHandler(this.buttonStartTestGame_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region Button clicks go here

		private void buttonStartTestGame_Click(object sender, System.EventArgs e)
		{
			// Uses the local IP address instead of "localhost" so the remote server gets a
			// reachable host. The port is omitted when it is 80. ApplicationPath places
			// Player.asmx under this application's root.
			String playerUrl = "http://"+(
				!Request.ServerVariables["SERVER_NAME"].Equals("localhost")? Request.ServerVariables["SERVER_NAME"] : Request.ServerVariables["LOCAL_ADDR"]
				)+(
				Request.ServerVariables["SERVER_PORT"].Equals("80") ? "" : ":"+Request.ServerVariables["SERVER_PORT"]
				)+Request.ApplicationPath+"/Player.asmx";

			Codeduel codeduel = new Codeduel();
			codeduel.StartTestGame(playerUrl);
		}
		
		#endregion
	
	}
}
