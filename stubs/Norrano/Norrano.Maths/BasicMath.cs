// Stand-in for the maker's framework (Norrano.Maths): arithmetic that doesn't fail on a zero divisor.
namespace Norrano.Maths
{
    public static class BasicMath
    {
        // 0 when the divisor is 0.
        public static float Division(float dividend, float divisor)
        {
            return divisor == 0 ? 0 : dividend / divisor;
        }
    }
}
