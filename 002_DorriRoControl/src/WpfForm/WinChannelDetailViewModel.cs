/*
 * Exposes display strings for one channel record to WPF bindings. Each getter checks the channel
 * passed to the constructor; when it is not null, the getter recomputes its backing field from
 * that channel on every read and returns it. When the channel is null, the getter returns whatever
 * its setter last stored. Setters go through SetProperty, but while a channel is present the next
 * read overwrites the stored value, so setting only changes what is shown when the channel is
 * null.
 */
using DorriRo.Core.ViewModels;
using DorriRo.Model.Video;

namespace DorriRo.Control.WpfForm
{
    public class WinChannelDetailViewModel : ViewModelBase
    {


        private ChannelInfo channelInfo;

        private string channelName;
        public string ChannelName
        {
            get
            {
                if (channelInfo != null)
                {
                    channelName = channelInfo.ChanName;
                }
                return channelName;
            }
            set
            {
                SetProperty(ref channelName, value, "ChannelName");
            }
        }

        private string channelType;
        public string ChannelType
        {
            get
            {
                if (channelInfo != null)
                {
                    // The type name comes from the ChanType lookup table. If the key is missing,
                    // the previous channelType value (initially null) is returned unchanged.
                    // Example: a key K found with name N yields "N(K)".
                    if (Model.Video.ChanType.dicChanType.ContainsKey(channelInfo.ChanTypeKey))
                        channelType = Model.Video.ChanType.dicChanType[channelInfo.ChanTypeKey] + "(" + channelInfo.ChanTypeKey + ")";
                }


                return channelType;
            }
            set
            {
                SetProperty(ref channelType, value, "ChannelType");
            }
        }
        private string chanID;
        public string ChanID
        {
            get
            {
                if (channelInfo != null)
                {
                    chanID = channelInfo.ChanID.ToString();
                }
                return chanID;
            }
            set
            {
                SetProperty(ref chanID, value, "ChanID");
            }
        }
        private string chanNo;
        public string ChanNo
        {
            get
            {
                if (channelInfo != null)
                {
                    chanNo = channelInfo.ChanNo;
                }
                return chanNo;
            }
            set
            {
                SetProperty(ref chanNo, value, "ChanNo");
            }
        }
        private string ip;
        public string IP
        {
            get
            {
                if (channelInfo != null)
                {
                    // Joins address and port with a colon, so address A with port 554 gives
                    // "A:554".
                    ip = channelInfo.ChanIP + ":" + channelInfo.ChanPort.ToString();
                }
                return ip;
            }
            set
            {
                SetProperty(ref ip, value, "IP");
            }
        }
        private string channelIndex;
        public string ChannelIndex
        {
            get
            {
                if (channelInfo != null)
                {
                    channelIndex = channelInfo.ChanIndex.ToString();
                }
                return channelIndex;
            }
            set
            {
                SetProperty(ref channelIndex, value, "ChannelIndex");
            }
        }
        /// <summary>
        /// Stores the channel reference only and copies no field, so the getters read the channel's
        /// current values on each access. A null channel leaves every property backed only by its
        /// setter.
        /// </summary>
        public WinChannelDetailViewModel(ChannelInfo channel)
        {
            channelInfo = channel;


        }


    }

}
