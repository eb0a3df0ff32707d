using System;
using System.Collections;

namespace TORNEVAN
{
    /// <summary>
    /// One playlist of the playlist file. Its section is PlIdFmt of the playlist id (CM 1 to 99,
    /// BGM 501 to 999) and holds the name, the volume and, per tune n, the tune number, its volume
    /// and its blank time.
    /// </summary>
    public class PlayList
    {
        #region Member Variables

        /// <summary>
        /// Section name of a playlist id, e.g. 7 gives "007" and 501 gives "501"; the same text
        /// as id.ToString(PlIdToStrFmt). The grids also show row numbers with it.
        /// </summary>
        public static string PlIdFmt = "{0:000}";

        public static string PlIdToStrFmt = "000";

        public static string PlNameKey = "name";

        /// <summary>
        /// The same key FileManager's PlFile writes the volume under.
        /// </summary>
        public static string PlVolumeKey = FileManager.FileManagerUtil.Volume;

        /// <summary>
        /// Tune keys of tune n (1-based), e.g. "PLAY_001" (Pattern.PlPlayKey), "VOLUME_001", "BLANK_001".
        /// </summary>
        public static string PlTuneKeyFmt = "PLAY_{0:000}";

        public static string PlTuneVolKeyFmt = "VOLUME_{0:000}";

        public static string PlTuneBlankKeyFmt = "BLANK_{0:000}";

        public static int PlayListNameLen = 8;

        public static int MaxTunesInOneBGMPlayList = 99;

        public static int MaxTunesInOneCMPlayList = 99;

        public string Name;

        public string Volume;

        /// <summary>
        /// PlayItem entries in play order.
        /// </summary>
        public ArrayList Tunes;

        #endregion Member Variables

        public PlayList() : this(string.Empty, string.Empty)
        {
        }

        public PlayList(string name, string volume)
        {
            Name = name;
            Volume = volume;
            Tunes = new ArrayList();
        }

        /// <summary>
        /// Copies the playlist; each tune is copied too, so the copy shares no PlayItem.
        /// </summary>
        public PlayList(PlayList obj) : this(obj.Name, obj.Volume)
        {
            foreach (PlayItem item in obj.Tunes)
            {
                Tunes.Add(new PlayItem(item));
            }
        }
    }

    /// <summary>
    /// One tune of a playlist.
    /// </summary>
    public class PlayItem
    {
        /// <summary>
        /// File number, e.g. "BG000050" or "CM000120"; characters 4 to 6 are the tune number.
        /// </summary>
        public string PlayNo;

        public string Volume;

        /// <summary>
        /// Blank time after the tune as "mm:ss:fff" in half-second steps (fff is 000 or 500),
        /// at most "99:00:000".
        /// </summary>
        public string BlankTime;

        /// <summary>
        /// Blank time as stored in the playlist file: the number of half seconds, e.g. "02:05:500"
        /// is 251.
        /// </summary>
        public string NumBlankTime;

        public PlayItem()
        {
            PlayNo = string.Empty;
            Volume = string.Empty;
            BlankTime = string.Empty;
            NumBlankTime = string.Empty;
        }

        public PlayItem(PlayItem obj)
        {
            PlayNo = obj.PlayNo;
            Volume = obj.Volume;
            BlankTime = obj.BlankTime;
            NumBlankTime = obj.NumBlankTime;
        }

        /// <summary>
        /// BlankTime -> NumBlankTime.
        /// </summary>
        public void CalculateNumBlankTime()
        {
            string[] parts = BlankTime.Split(':');
            int halfSecs = (int.Parse(parts[0]) * 60 + int.Parse(parts[1])) * 2 + int.Parse(parts[2]) / 500;
            NumBlankTime = halfSecs.ToString();
        }

        /// <summary>
        /// NumBlankTime -> BlankTime, e.g. "0" gives "00:00:000".
        /// </summary>
        public void ConvertNumToTimeformat()
        {
            int halfSecs = int.Parse(NumBlankTime);
            BlankTime = string.Format("{0:00}:{1:00}:{2:000}", halfSecs / 120, halfSecs / 2 % 60, halfSecs % 2 * 500);
        }
    }
}
