// Stand-in for the ad SDK's dislike callback types that src/ByteDance/Union/AdDislike.cs uses.
// The callback is what the Java side would call: it hands each event on to the game's listener.
namespace ByteDance.Union
{
    public interface IDislikeInteractionListener
    {
        void OnSelected(int index, string value);
        void OnCancel();
    }

    public sealed class DislikeInteractionCallback
    {
        readonly IDislikeInteractionListener m_Listener;
        public DislikeInteractionCallback(IDislikeInteractionListener listener) { m_Listener = listener; }
        public void onSelected(int index, string value) { m_Listener.OnSelected(index, value); }
        public void onCancel() { m_Listener.OnCancel(); }
    }
}
