/*
 * Holds parallel per-entry arrays of device BGM details, all created with the same length so index
 * i in each array describes one entry; the default struct value leaves every array null.
 */
using System;

namespace TORNEVAN
{
    public struct DeviceBGMData
    {
        public Array SNo;
        public Array BGM;
        public Array NoChannel;
        public Array SampFreq;
        public Array BGMFormat;

        public DeviceBGMData(int arraySize)
        {
            SNo = Array.CreateInstance(typeof(int), arraySize);
            BGM = Array.CreateInstance(typeof(string), arraySize);
            NoChannel = Array.CreateInstance(typeof(string), arraySize);
            SampFreq = Array.CreateInstance(typeof(string), arraySize);
            BGMFormat = Array.CreateInstance(typeof(string), arraySize);
        }

    }
}
