// Stand-in for the maker's framework (Norrano.Maths): the line through two points (x1, y1) and (x2, y2) of slope m,
// y2 - y1 = m (x2 - x1), solved for each unknown.
namespace Norrano.Maths
{
    public static class TwoDistinctPoints
    {
        public static double CalculateSlope(double x1, double y1, double x2, double y2)
        {
            return (y2 - y1) / (x2 - x1);
        }

        public static double CalculateX1(double m, double y1, double x2, double y2)
        {
            return x2 - (y2 - y1) / m;
        }

        public static double CalculateY1(double m, double x1, double x2, double y2)
        {
            return y2 - m * (x2 - x1);
        }

        public static double CalculateX2(double m, double x1, double y1, double y2)
        {
            return x1 + (y2 - y1) / m;
        }

        public static double CalculateY2(double m, double x1, double y1, double x2)
        {
            return y1 + m * (x2 - x1);
        }
    }
}
