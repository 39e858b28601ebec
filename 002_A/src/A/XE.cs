/*
 * Declares morphing, done, position, volume, channel switch and event-args delegates;
 * ChannelSwitchHandler's channelOverride is -1 when omitted.
 */
namespace A
{
public delegate void MorphingHandler (object sender, bool isMorphing);
public delegate void DoneHandler();
public delegate void PositionChangedHandler(object sender, int pos);
public delegate void VolumeChangedHandler(double newVolume);
public delegate void ChannelSwitchHandler(object sender, bool on, int channelOverride = -1);
public delegate void SenderEventArgsHandler(object sender, System.EventArgs e);
}
