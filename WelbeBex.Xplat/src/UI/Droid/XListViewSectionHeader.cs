/*
 * Builds a list section header: one label with 16dp horizontal padding fills a light grey
 * container. It exposes that label through TextLabel and gives explicit IView sizes taken from the
 * laid-out view.
 */
using Android.Content;
using Android.Views;

namespace WelbeBex.Xplat.UI.Droid {
    public class XListViewSectionHeader : XContainerView, IListViewSectionHeader, IView {
        private XLabel textLabel;

        public XListViewSectionHeader(Context context) : base(context) {
            this.textLabel = new XLabel(context);
            this.textLabel.SetPadding(DroidExtensions.dp(16), 0, DroidExtensions.dp(16), 0);
            this.AddView(this.textLabel, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            BackgroundColour = Colour.FromRGB(230, 230, 230);
        }

        public ILabel TextLabel {
            get {
                return this.textLabel;
            }
        }

        int IView.Width {
            get {
                return base.Width;
            }
        }

        int IView.Height {
            get {
                return base.Height;
            }
        }
    }
}
