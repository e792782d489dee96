using System;
using System.Runtime.InteropServices;
using PtrConvert;

namespace Tuner
{
    ///调音管理器
    public class Tuner
    {
        /// <summary>
        /// C调用
        /// </summary>
        /// <param name="data"></param>
        /// <param name="length"></param>
        /// <param name="samplate"></param>
        [DllImport("AudioProcess")]
        public static extern float __audio_tune(IntPtr data, int length, float samplate);
        
        public static ToneData audio_tune(RecognizeData recData) {
            IntPtr rPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Tuner_Internal.RecognizeData)));

            Int32 arrLength = recData.frameLength;

            IntPtr arrPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(float)) * arrLength);

            Tuner_Internal.RecognizeData recDataStr = new Tuner_Internal.RecognizeData();

            // 数组转指针
            Marshal.Copy(recData.data, 0, arrPtr, arrLength);
            
            recDataStr.sampleRate = recData.sampleRate;
            recDataStr.frameLength = recData.frameLength;
            recDataStr.data = arrPtr;
            // 结构体转指针
            recDataStr.StructureToPtr(rPtr, false);
            ToneData toneData = Marshal.PtrToStructure<ToneData>(Tuner_Internal.audio_tune(rPtr));
            Marshal.FreeHGlobal(arrPtr);
            Marshal.FreeHGlobal(rPtr);

            return toneData;
        }
        
    }

    public class Tuner_Internal {
        
        #if UNITY_IOS
	        private const String PluginName = "__Internal";
        #else
            private const String PluginName = "testTuner";
        #endif
	
        /// <summary>
        /// 音频识别
        /// </summary>
        /// <param name="recData"></param>
        /// <returns></returns>
        [DllImport(PluginName)]
        public static extern IntPtr audio_tune(IntPtr recData);
    
        /// <summary>
        /// 音频识别
        /// </summary>
        /// <param name="recData"></param>
        /// <param name="freArr"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        [DllImport(PluginName)]
        public static extern IntPtr audio_tune(IntPtr recData, IntPtr freArr, int length);
        
        /// <summary>
        /// 测试，模拟
        /// </summary>
        /// <param name="recData"></param>
        /// <returns></returns>
        [DllImport(PluginName)]
        public static extern IntPtr fake_audio_tune(IntPtr recData);
        
        /// -----------------
        /// 记录的结构体
        /// -----------------

        public struct RecognizeData
        {
            public IntPtr soundArr;       //int8 (*sArr)[6]
            public Int32       soundLength;
            public IntPtr data;
            public Int32 frameLength;
            public float sampleRate;
            public IntPtr _tuneArr;       // uint8_t (*tuneArr)[6]
            public Byte        _stringNum;
            public Int32       _adKey;
        };

        
    }
}
