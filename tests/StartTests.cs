/*
 * Checks start-up. The host program's entry point opens the window, and the licence check refuses
 * it for the demo company's tax number, leaving no form open. The GT session is created from the
 * host connection string, with an SQL login when a password is given and Windows authentication
 * otherwise. A failed session ends in a message and a hidden window.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SumatorZK.Tests
{
	public class StartTests
	{
		[Fact]
		public void HostCallOpensTheWindowWhichRefusesTheDemoCompanyAtTheLicenceCheck()
		{
			Db.Reload();
			// Main is not public, so it is found through reflection in the Host assembly and
			// invoked without arguments.
			MethodInfo main = Assembly.Load("Host").GetType("Host.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
			var messages = TestMain.Answering(() => main.Invoke(null, null));
			Assert.Equal(new[] { "Zestawienie nie jest przeznaczone do pracy z podmiotem o numerze NIP 525-100-20-30." }, messages);
			// The refusal leaves no window open.
			Assert.Empty(Application.OpenForms);
		}

		[Fact]
		public void PasswordInTheConnectionStringMeansSqlLoginElseWindowsAuthenticationAndAFailedSessionClosesTheWindow()
		{
			Db.Reload();
			using (TestMain form = new TestMain("Provider=SQLOLEDB.1;Password=sumator;User ID=sumator;Initial Catalog=subiekt_demo;Data Source=localhost;"))
			{
				Assert.NotNull(form.Field<InsERT.Subiekt>("m_SubiektGT"));
			}
			// Windows authentication does not use the User ID.
			using (TestMain form = new TestMain("Provider=SQLOLEDB.1;User ID=nobody;Initial Catalog=subiekt_demo;Data Source=localhost;"))
			{
				// This connection string has no password and an unused User ID, yet the session
				// object is still created.
				Assert.NotNull(form.Field<InsERT.Subiekt>("m_SubiektGT"));
			}
			// A wrong password and a missing database must both fail to create the session.
			foreach (string wrong in new[] { "Password=wrong;User ID=sumator;Initial Catalog=subiekt_demo;", "Password=sumator;User ID=sumator;Initial Catalog=nosuchdb;" })
			{
				frmMain form = null;
				var messages = TestMain.Answering(() =>
				{
					// A plain frmMain is shown modally with its own Load handler, so Answering
					// reads the message raised while it is created or shown.
					form = new frmMain(TestMain.Host("Provider=SQLOLEDB.1;" + wrong + "Data Source=localhost;"), "ADMIN");
					form.ShowDialog();
				});
				Assert.Equal(new[] { "Nie udało się utworzyć obiektu GT." }, messages);
				Assert.False(form.Visible);
			}
		}
	}
}
