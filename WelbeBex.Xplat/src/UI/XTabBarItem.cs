namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// Represents an item in an (Android Tab Layout)
    /// </summary>
    public class XTabBarItem : XBarItem, ITabBarItem
    {
        /// <summary>
        /// Each change to these fields goes through OnStateChanged, so the tab redraws after any
        /// edit.
        /// </summary>
        Image selectedImage;
        Colour? unselectedLabelColour;
        Colour? selectedLabelColour;

        /// <summary>
        /// Null means no badge value is set.
        /// </summary>
        string badgeValue;

        /// <summary>
        /// Gets or sets the image that is used when the tab item is in a selected state.
        /// </summary>
        /// <value>The image that is used when the tab item is in a selected state.</value>
        public virtual Image SelectedImage {
            get {
                return this.selectedImage;
            }
            set {
                this.selectedImage = value;
                // Notifies through the base event, so listeners see an XBarItem and must cast to
                // reach tab-only properties.
                OnStateChanged();
            }
        }

        /// <summary>
        /// Gets or sets the colour of the Tab label when unselected
        /// </summary>
        /// <value>The colour of the unselected label.</value>
        public virtual Colour? UnselectedLabelColour
        {
            get
            {
                return this.unselectedLabelColour;
            }
            set
            {
                this.unselectedLabelColour = value;
                OnStateChanged();
            }
        }

        /// <summary>
        /// Gets or sets the colour of the selected label.
        /// </summary>
        /// <value>The colour of the selected label.</value>
        public virtual Colour? SelectedLabelColour
        {
            get
            {
                return this.selectedLabelColour;
            }
            set
            {
                this.selectedLabelColour = value;
                OnStateChanged();
            }
        }

        /// <summary>
        /// Private and never read; setting it raises no state change.
        /// </summary>
        Colour? SelectedTitleColour { get; set; }

        /// <summary>
        /// Gets or sets the value displayed in the badge view.
        /// </summary>
        /// <value>The badge value.</value>
        public virtual string BadgeValue
        {
            get
            {
                return this.badgeValue;
            }
            set
            {
                this.badgeValue = value;
                OnStateChanged();
            }
        }
    }
}
