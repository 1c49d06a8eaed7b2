// Stand-in for Android's Android.Graphics.Drawables.LayerDrawable: its layers held in order, so the project builds and runs off Android.
namespace Android.Graphics.Drawables
{
    public class LayerDrawable : Drawable
    {
        private readonly Drawable[] layers;

        public LayerDrawable(Drawable[] layers)
        {
            this.layers = layers;
        }

        public int NumberOfLayers => layers.Length;

        public Drawable GetDrawable(int index)
        {
            return layers[index];
        }
    }
}
