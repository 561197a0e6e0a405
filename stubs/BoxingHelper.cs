// Stand-in for the hidden-string store that the shipped library carries. Its texts are hidden
// and stay hidden: this stand-in holds none of them and decodes nothing. Every id comes back as
// the marker "[id]", so callers run and show which text would stand there.
namespace ewkcaS06lUDAifWsqp
{
    public static class BoxingHelper
    {
        public static object soLo7sxg1m(int id)
        {
            return "[" + id + "]";
        }
    }
}
