/*
 * Declares an empty BypassAudioManager class in the ElvaVo namespace, with no members.
 */
namespace ElvaVo
{
    public class BypassAudioManager
    {
    }
}
