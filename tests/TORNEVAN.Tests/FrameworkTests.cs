/*
 * Checks the program's own controls outside the main form: the outlook bar's selection and its
 * ItemClicked veto, the tile list's single selection, and the digital clock's display modes and
 * ticking. Each test builds its control directly and drives it through public members only.
 */
using System;
using System.Threading;
using Framework.Controls;
using Framework.Controls.ControlListView;
using Framework.Controls.OLBar;
using Xunit;

namespace TORNEVAN.Tests
{
	public class FrameworkTests
	{
		// Built as MainForm.PopulateControls builds the outlook bar.
		static OLBar NavigationBar()
		{
			OLBar bar = new OLBar();
			Bar b = bar.Bars.Add("Project");
			b.ItemsStyle = ItemsStyle.SmallIcon;
			for (int i = 0; i < 10; i++)
			{
				b.Items.Add("item" + i, i);
			}
			return bar;
		}

		[Fact]
		public void OLBarSelectRaisesItemClickedForThatItem()
		{
			OLBar bar = NavigationBar();
			int clicked = -1;
			// The handler's bool return decides whether the switch happens; here it always allows
			// it.
			bar.ItemClicked += delegate(object s, ItemClicked_EventArgs e) { clicked = e.Item.Index; return true; };
			bar.Select(0);
			Assert.Equal(0, clicked);
			Assert.Same(bar.Bars[0].Items[0], bar.SelectedItem);
		}

		[Fact]
		public void OLBarKeepsHighlightWhenHandlerRefusesTheSwitch()
		{
			OLBar bar = NavigationBar();
			bool canSwitch = true;
			bar.ItemClicked += delegate(object s, ItemClicked_EventArgs e) { return canSwitch; };
			bar.Select(2);
			canSwitch = false;
			// The handler now returns false, so item 2 must stay selected.
			bar.Select(5);
			Assert.Equal(2, bar.SelectedItem.Index);
		}

		[Fact]
		public void ControlListViewKeepsOneTileSelectedAndReportsIt()
		{
			// As WeeklySchedule.InitializeWeekTiles: image index set before Add, then Monday selected.
			ControlListView list = new ControlListView();
			TileListItem[] tiles = new TileListItem[7];
			for (int i = 0; i < 7; i++)
			{
				tiles[i] = new TileListItem();
				// The image index is set before Add; the NotNull check on Image below relies on
				// this order.
				tiles[i].ImageIndex = i + 1;
				list.Add(tiles[i]);
			}
			TileListItem reported = null;
			list.SelectedIndexChanged += delegate(object s, TileListItem t) { reported = t; };
			tiles[0].Selected = true;
			// Selecting a second tile deselects the first and raises SelectedIndexChanged with the
			// new tile.
			tiles[3].Selected = true;

			Assert.Same(tiles[3], reported);
			Assert.Same(tiles[3], list.SelectedItem);
			Assert.False(tiles[0].Selected);
			Assert.NotNull(tiles[3].Image);
		}

		[Fact]
		public void DigitalClockRunsOnFromCurrentTimeUntilStopped()
		{
			// As ExternalControl: End until the device time is read, then Normal from that time.
			DigitalClockCtrl clock = new DigitalClockCtrl();
			clock.SetClockType = ClockType.End;
			Assert.Equal("--:--:--", clock.Text);
			clock.SetClockType = ClockType.Normal;
			// Two seconds before midnight, so 2.1 seconds of running must wrap the display to
			// 00:00:00.
			clock.CurrentTime = new DateTime(2024, 1, 1, 23, 59, 58);
			clock.Start_Clock();
			Thread.Sleep(2100);
			clock.Stop_Clock();
			Assert.Equal("00:00:00", clock.Text);
			// A further second after Stop_Clock must leave the text unchanged.
			Thread.Sleep(1100);
			Assert.Equal("00:00:00", clock.Text);
		}
	}
}
