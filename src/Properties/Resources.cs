// リソース KeirinkanDBsp（スプラッシュ画像）。KeirinkanDBsp.png は空白のプレースホルダー画像（643 × 384）です。
namespace WindowsFormsApplication1.Properties
{
    internal class Resources
    {
        internal static System.Drawing.Bitmap KeirinkanDBsp
        {
            get
            {
                // Each read of the property opens the embedded PNG stream again and returns a new
                // Bitmap, so every caller gets its own image to dispose.
                return new System.Drawing.Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("WindowsFormsApplication1.Properties.KeirinkanDBsp.png"));
            }
        }
    }
}
