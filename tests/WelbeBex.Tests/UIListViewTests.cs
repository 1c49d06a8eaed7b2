/*
 * Tests an Android list view driven by a stub binder whose shape is fixed at two sections, holding
 * 2 rows and 1 row. The binder builds headers and rows through CreateView, labels them with their
 * section and row, and records each actioned row path. NewListView can add header and footer
 * labels before it attaches the binder, and TextAt reads back the text of the item wrapped inside
 * each list child. The tests check layout order and heights, click handling, mapping between
 * positions and row paths, row lookup, separator colour, the refused adapter and the binder's type
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using WelbeBex.Xplat.UI;
using WelbeBex.Xplat.UI.Droid;
using Xunit;

namespace WelbeBex.Tests
{
    /// <summary>
    /// XListView filled by a binder of two sections with 2 and 1 rows.
    /// </summary>
    [Collection("Bootstrapper")]
    public class UIListViewTests
    {
        /// <summary>
        /// Header height 20 and row height 40 are given in density-independent units, so the layout
        /// test at density 2 expects 40 and 80 pixels.
        /// </summary>
        private class Binder : IListViewBinder
        {
            private readonly Activity activity;
            public readonly List<RowPath> Actioned = new List<RowPath>();
            /// <summary>
            /// These factories can be swapped after construction, so a test can make the binder
            /// return null headers or a row of another type.
            /// </summary>
            public Func<IListViewSectionHeader> SectionHeader;
            public Func<IListViewRow> Row;

            public Binder(Activity activity)
            {
                this.activity = activity;
                SectionHeader = () => activity.CreateView<IListViewSectionHeader>();
                Row = () => activity.CreateView<IListViewRow>();
            }

            public int GetSectionCount() => 2;
            public int GetRowCount(int section) => section == 0 ? 2 : 1;
            public IListViewSectionHeader CreateSectionHeader(int section) => SectionHeader();
            public IListViewRow CreateRow(RowPath rowPath) => Row();
            /// <summary>
            /// Labels such as "Section 1" and "0.1" are what TextAt and the ordering assertions
            /// read back.
            /// </summary>
            public void BindSectionHeader(int section, IListViewSectionHeader header) => header.TextLabel.Text = "Section " + section;
            public void BindRow(RowPath rowPath, IListViewRow row) => row.TextLabel.Text = rowPath.Section + "." + rowPath.Row;
            public int GetSectionHeaderHeight(int section) => 20;
            public int GetRowHeight(RowPath rowPath) => 40;
            public void OnRowActioned(RowPath rowPath) => Actioned.Add(rowPath);
        }

        private readonly Activity activity = new Activity();

        /// <summary>
        /// With header and footer, position 0 is the header label, section content starts at
        /// position 1 and the footer is last (position 6 here). Without them, there are five
        /// children in all.
        /// </summary>
        private XListView NewListView(Binder binder, bool withHeaderAndFooter = true)
        {
            var listView = new XListView(activity);
            if (withHeaderAndFooter)
            {
                listView.HeaderView = activity.CreateView<ILabel>((l) => l.Text = "Header");
                listView.FooterView = activity.CreateView<ILabel>((l) => l.Text = "Footer");
            }
            listView.Binder = binder;
            return listView;
        }

        /// <summary>
        /// Each list child is a ViewGroup wrapping the real item at index 0. The text comes from
        /// whichever of label, section header or row it is, and is null for anything else.
        /// </summary>
        private static string TextAt(XListView listView, int position)
        {
            var item = ((ViewGroup)listView.GetChildAt(position)).GetChildAt(0);
            return (item as XLabel)?.Text ?? (item as XListViewSectionHeader)?.TextLabel.Text ?? (item as XListViewRow)?.TextLabel.Text;
        }

        [Fact]
        public void ListViewLaysOutHeaderSectionsRowsAndFooterInOrder()
        {
            UIViewTests.AtDensity(2, () =>
            {
                var listView = NewListView(new Binder(activity));

                var items = Enumerable.Range(0, listView.ChildCount).Select((position) => TextAt(listView, position));
                Assert.Equal(new[] { "Header", "Section 0", "0.0", "0.1", "Section 1", "1.0", "Footer" }, items);
                // Positions 1 to 5 skip the header and footer: section headers of 20 become 40
                // pixels at density 2, and rows of 40 become 80.
                Assert.Equal(new[] { 40, 80, 80, 40, 80 }, Enumerable.Range(1, 5).Select((position) => listView.GetChildAt(position).LayoutParameters.Height));
            });
        }

        [Fact]
        public void ListViewActionsARowWithItsRowPathButNotASectionHeader()
        {
            var binder = new Binder(activity);
            var listView = NewListView(binder);

            // Child 3 is row 0.1, child 4 is the header of section 1 and child 5 is row 1.0. Only
            // rows reach OnRowActioned, so the header click adds nothing to Actioned.
            listView.GetChildAt(3).PerformClick();
            listView.GetChildAt(4).PerformClick();
            listView.GetChildAt(5).PerformClick();

            Assert.Equal(new[] { new RowPath(0, 1), new RowPath(1, 0) }, binder.Actioned);
        }

        /// <summary>
        /// Position 0 is the list's own header view and maps to (-1, -1). Position 1 is the header
        /// of section 0 and maps to (0, -1). Position 3 is row 0.1. Each case is checked in both
        /// directions.
        /// </summary>
        [Theory]
        [InlineData(0, -1, -1)]
        [InlineData(1, 0, -1)]
        [InlineData(3, 0, 1)]
        public void ListViewMapsPositionsAndRowPaths(int position, int section, int row)
        {
            var listView = NewListView(new Binder(activity));

            Assert.Equal(new RowPath(section, row), listView.RowPathFromPosition(position));
            Assert.Equal(position, listView.PositionFromRowPath(new RowPath(section, row)));
        }

        [Fact]
        public void ListViewGivesVisibleRowsAndTheRowAtAPath()
        {
            // Without a header and footer, VisibleRows holds only the three rows and no section
            // headers. A row of -1 names a section header, and section 7 or row 9 lie outside the
            // binder's shape, so each of these lookups gives null.
            var listView = NewListView(new Binder(activity), false);

            Assert.Equal(new[] { "0.0", "0.1", "1.0" }, listView.VisibleRows.Select((row) => row.TextLabel.Text));
            Assert.Equal("1.0", listView.GetRowAtPath(new RowPath(1, 0)).TextLabel.Text);
            Assert.Null(listView.GetRowAtPath(new RowPath(1, -1)));
            Assert.Null(listView.GetRowAtPath(new RowPath(7, 0)));
            Assert.Null(listView.GetRowAtPath(new RowPath(0, 9)));
        }

        [Fact]
        public void RowShowsTheSameAccessoryOnceWhenSetAgain()
        {
            // Setting the same accessory view a second time must not add it to the row again.
            var row = (XListViewRow)activity.CreateView<IListViewRow>();
            var accessory = activity.CreateView<ILabel>();

            row.AccessoryView = accessory;
            row.AccessoryView = accessory;

            Assert.Single(row.FindDescendants<XLabel>(), (label) => label == accessory);
        }

        [Fact]
        public void ListViewSeparatorsShowByDefaultAndComeBackInGrey()
        {
            // The default separator is grey 190. While separators are hidden, the colour reads as
            // transparent even after a new colour is set. Unhiding brings back the grey default,
            // not black or white.
            var listView = NewListView(new Binder(activity));
            Assert.Equal(Colour.FromRGB(190, 190, 190), listView.RowSeparatorColour);

            listView.RowSeparatorColour = Colour.Black;
            listView.HideRowSeparators = true;
            listView.RowSeparatorColour = Colour.White;
            Assert.Equal(Colour.Transparent, listView.RowSeparatorColour);

            listView.HideRowSeparators = false;
            Assert.Equal(Colour.FromRGB(190, 190, 190), listView.RowSeparatorColour);
        }

        [Fact]
        public void ListViewRefusesSetAdapter()
        {
            var listView = NewListView(new Binder(activity));

            // The binder is the only way to supply data, so SetAdapter must throw even when given
            // null.
            Assert.Throws<InvalidOperationException>(() => listView.SetAdapter(null));
        }

        [Fact]
        public void ListViewChecksTheTypesTheBinderMakes()
        {
            // A null section header still gets its wrapper child, which stays empty. That gives 5
            // children: 2 headers and 3 rows.
            var binder = new Binder(activity) { SectionHeader = () => null };
            var listView = NewListView(binder, false);
            Assert.Equal(5, listView.ChildCount);
            Assert.Equal(0, ((ViewGroup)listView.GetChildAt(0)).ChildCount);

            // Once the row factory returns a row type that is not XListViewRow, rebinding throws
            // an error that names both types.
            binder.Row = () => new CustomRow(activity);
            var error = Assert.Throws<InvalidOperationException>(() => listView.NotifyDataChanged());
            Assert.Contains(typeof(CustomRow).FullName, error.Message);
            Assert.Contains(typeof(XListViewRow).FullName, error.Message);
        }

        /// <summary>
        /// Implements IListViewRow fully but is not an XListViewRow, which is what the list view's
        /// type check rejects.
        /// </summary>
        private class CustomRow : XContainerView, IListViewRow
        {
            public CustomRow(Activity activity) : base(activity) { }
            public IImageView ImageView => null;
            public ILabel TextLabel => null;
            public ILabel DetailTextLabel => null;
            public IView AccessoryView { get; set; }
            public Colour HighlightedBackgroundColour { get; set; }
            public IContainerView CustomContentView => this;
        }
    }
}
