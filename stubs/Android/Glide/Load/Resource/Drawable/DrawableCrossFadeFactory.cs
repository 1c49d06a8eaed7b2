// Replacement for Glide's Bumptech.Glide.Load.Resource.Drawable.DrawableCrossFadeFactory: builds cross-fade transitions of a given duration.
using Bumptech.Glide.Request.Transition;

namespace Bumptech.Glide.Load.Resource.Drawable
{
    public class DrawableCrossFadeFactory : Java.Lang.Object, ITransitionFactory
    {
        public class Builder : Java.Lang.Object
        {
            private readonly int durationMillis;
            private bool crossFadeEnabled;

            public Builder(int durationMillis)
            {
                this.durationMillis = durationMillis;
            }

            public Builder SetCrossFadeEnabled(bool isCrossFadeEnabled)
            {
                crossFadeEnabled = isCrossFadeEnabled;
                return this;
            }

            public DrawableCrossFadeFactory Build()
            {
                return new DrawableCrossFadeFactory(durationMillis, crossFadeEnabled);
            }
        }

        private readonly int durationMillis;
        private readonly bool crossFadeEnabled;

        private DrawableCrossFadeFactory(int durationMillis, bool crossFadeEnabled)
        {
            this.durationMillis = durationMillis;
            this.crossFadeEnabled = crossFadeEnabled;
        }

        /// <summary>
        /// Every data source, the memory cache included, gets a cross-fade here, where Glide gives
        /// loads from the memory cache no transition.
        /// </summary>
        public ITransition Build(DataSource dataSource, bool isFirstResource)
        {
            return new DrawableCrossFadeTransition(durationMillis, crossFadeEnabled);
        }
    }
}
