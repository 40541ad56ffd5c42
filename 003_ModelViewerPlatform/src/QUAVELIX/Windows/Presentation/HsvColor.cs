/*
 * Plain value type holding hue, saturation and value as doubles, with a constructor that sets all
 * three.
 */
namespace QUAVELIX.Windows.Presentation
{
    public struct HsvColor
    {
        public double H;
        public double S;
        public double V;

        public HsvColor(double h, double s, double v)
        {
            this.H = h;
            this.S = s;
            this.V = v;
        }
    }
}
