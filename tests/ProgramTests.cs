/*
 * Drives Form1 and Module1 together: the window's layout and shutdown, the slider's split, the
 * menu's trial and bought states, what each buy or update action sends to the store library, and
 * the numeric and string helpers. Store reads the library's global counters by symbol name, so
 * tests compare counts before and after an action.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using portfolio_sleuth;
using Xunit;

// The program's window, slider, store calls and numeric helpers, through Module1 and Form1 as
// the program joins them; the window tests need a display (the README's test command runs under
// Xvfb). What reaches the store stand-in is read from its counters; bought is set here, by test
// code alone.
public class ProgramTests : IDisposable
{
	/// <summary>
	/// Returns Module1 to the trial state and the engine answer to 0 for the next test.
	/// </summary>
	public void Dispose()
	{
		Module1.versionNumber = 0;
		Store.Set("engine_status", 0);
	}

	static Form1 Shown()
	{
		// Showing the form raises Load, which runs AdjustMenu, so versionNumber must be set before
		// this call.
		var form = new Form1();
		form.Show();
		return form;
	}

	[Fact]
	public void MainOpensTheWindowAndReturnsZeroWhenItCloses()
	{
		int exitCode = -1;
		// Main blocks until its window closes, so it runs on its own thread while this one polls
		// for about 10 seconds.
		var thread = new Thread(() => exitCode = Module1.Main());
		thread.Start();
		Form1 form = null;
		for (int i = 0; i < 200 && form == null; i++)
		{
			Thread.Sleep(50);
			form = Application.OpenForms.OfType<Form1>().FirstOrDefault();
		}
		Assert.NotNull(form);

		string seen = null;
		// The controls belong to Main's thread, so they are read and the form closed through
		// Invoke.
		form.Invoke((MethodInvoker)(() =>
		{
			seen = string.Join("|", form.Visible, form.Menu.MenuItems.Count, form.menuItem6.MenuItems[0] == form.menuItem16,
				form.Controls.Contains(form.button24), form.Controls.OfType<TextBox>().Count(), form.Controls.OfType<TrackBar>().Count());
			form.Close();
		}));
		Assert.Equal("True|2|True|True|3|1", seen);
		Assert.True(thread.Join(10000));
		Assert.Equal(0, exitCode);
	}

	[Fact]
	public void SliderSplitsItsValueIntoTheTwoFactors()
	{
		using (Form1 form = Shown())
		{
			// Value 3 is expected to give 0.3 and 0.7, which add up to 1, in both the boxes and
			// Module1's fields.
			form.trackBar1.Value = 3;
			Assert.Equal("3", form.textBox1.Text);
			Assert.Equal("0.3", form.textBox18.Text);
			Assert.Equal("0.7", form.textBox19.Text);
			Assert.Equal(0.3f, Module1.riskaversionfactor);
			Assert.Equal(0.7f, Module1.returnbiasfactor);
		}
	}

	[Fact]
	public void MenuShowsTrialOrBought()
	{
		using (Form1 form = Shown())
		{
			Assert.StartsWith("Buy ", form.menuItem14.Text);
			Assert.True(form.button24.Visible && form.menuItem6.Enabled && form.menuItem16.Enabled);
		}
		// Bought: the menu offers an update, and the buy button and demo menu go away.
		Module1.versionNumber = 1;
		using (Form1 form = Shown())
		{
			Assert.Equal("Check for software update...", form.menuItem14.Text);
			Assert.False(form.button24.Visible || form.menuItem6.Enabled || form.menuItem16.Enabled);
		}
	}

	[Fact]
	public void BuyReachesTheStoreAndStaysInTrial()
	{
		using (Form1 form = Shown())
		{
			int purchases = Store.Get("purchases");
			// Both the button and the menu item count as a purchase, yet neither switches to
			// bought.
			form.button24.PerformClick();
			form.menuItem14.PerformClick();

			Assert.Equal(purchases + 2, Store.Get("purchases"));
			Assert.Equal(0, Store.Get("results_held"));
			Assert.Equal(0, Module1.versionNumber);
			Assert.True(form.button24.Visible);
		}
	}

	[Fact]
	public void BoughtChecksForAnUpdateInsteadOfBuying()
	{
		Module1.versionNumber = 1;
		using (Form1 form = Shown())
		{
			int purchases = Store.Get("purchases"), checks = Store.Get("update_checks");
			form.menuItem14.PerformClick();

			Assert.Equal(purchases, Store.Get("purchases"));
			Assert.Equal(checks + 1, Store.Get("update_checks"));
			Assert.Equal(0, Store.Get("results_held"));
			Assert.Equal(1, Module1.versionNumber);
		}
	}

	[Fact]
	public void DemoUpdateReachesTheStoreOnlyInTrial()
	{
		using (Form1 form = Shown())
		{
			int checks = Store.Get("update_checks");
			form.menuItem16.PerformClick();
			Assert.Equal(checks + 1, Store.Get("update_checks"));
			Assert.Equal(0, Store.Get("results_held"));

			// Once bought, the demo update must not reach the store.
			Module1.versionNumber = 1;
			Module1.es_DemoUpdate();
			Assert.Equal(checks + 1, Store.Get("update_checks"));
		}
	}

	[Fact]
	public void EngineAnswerOneMeansNotInstalledAndNothingReachesTheStore()
	{
		Assert.True(Module1.EngineInstalled());

		// An engine answer of 1 reads as not installed, and both store calls then send nothing.
		Store.Set("engine_status", 1);
		int purchases = Store.Get("purchases"), checks = Store.Get("update_checks");
		Assert.False(Module1.EngineInstalled());
		Module1.es_PurchaseUpdate();
		Module1.es_DemoUpdate();
		Assert.Equal(purchases, Store.Get("purchases"));
		Assert.Equal(checks, Store.Get("update_checks"));
	}

	[Fact]
	public unsafe void NumericAndStringHelpers()
	{
		Assert.Equal(32.0, Module1.pow(2.0, 5));
		Assert.Equal(0.25, Module1.pow(2.0, -2));
		Assert.Equal(1.0, Module1.pow(7.5, 0));
		Assert.Equal(2.5f, Module1.fabs(-2.5f));
		Assert.Equal(2.5f, Module1.fabsf(-2.5f));

		// The arrays end in an explicit \0 because the helpers walk C strings; "return" starts at
		// index 9.
		fixed (byte* text = Encoding.ASCII.GetBytes("risk and return\0"), found = Encoding.ASCII.GetBytes("return\0"), missing = Encoding.ASCII.GetBytes("bias\0"))
		{
			Assert.True(Module1.strstr((sbyte*)text, (sbyte*)found) == (sbyte*)text + 9);
			Assert.True(Module1.strstr((sbyte*)text, (sbyte*)missing) == null);
		}
	}

	// The store stand-in's globals, read and set by name.
	static class Store
	{
		[DllImport("libdl.so.2")]
		static extern IntPtr dlopen(string file, int mode);

		[DllImport("libdl.so.2")]
		static extern IntPtr dlsym(IntPtr handle, string name);

		static readonly IntPtr library = dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libesellerate.so"), 2);

		/// <summary>
		/// dlsym gives the named global's address, read or written as a 32-bit int.
		/// </summary>
		internal static int Get(string name) => Marshal.ReadInt32(dlsym(library, name));

		internal static void Set(string name, int value) => Marshal.WriteInt32(dlsym(library, name), value);
	}
}
