using System;
using System.Runtime.InteropServices;
using UnityEngine;
using PtrConvert;

namespace AudioProcess
{
    public class AudioProcess
    {
        public static int create(float rate, int mode, int ver) {
            audioProcessPtr = AudioProcess_Internal.audioProcess_new((int)rate);
            Debug.Log("_________AudioProcess_______ audioProcess_new");

            Debug.Log("_________AudioProcess_______ setFilterDB -54");
            AudioProcess_Internal.setFilterDB(-48);
            return 1;
        }

        private static IntPtr audioProcessPtr = IntPtr.Zero;

        public static void testDeviceAudioDelay(string path) {
            IntPtr pPtr = Marshal.StringToHGlobalAnsi(path);
            AudioProcess_Internal.audioProcess_testDeviceAudioDelay(audioProcessPtr, 5, pPtr);
            Marshal.FreeHGlobal(pPtr);
        }
        
        public static void setAudioDelay(float delayTime) {
            Debug.Log("_________AudioProcess_______ audioProcess_setAudioDelay = " + delayTime);
            AudioProcess_Internal.audioProcess_setAudioDelay(audioProcessPtr, delayTime);
        }
        
        public static void audioInit()
        {
        }
        /// <summary>
        /// 设置音频回调函数
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="mode"></param>
        public static void audioCallBackWith<T>(T handler, int mode)
        {
            Debug.Log("_________AudioProcess_______ audioCallBackWith mode=" + mode);
            if (PlatformUtil.isAndroid())
            {
                if (mode == AndroidCallbackHelper.StaveMode)
                {
                    AndroidCallbackHelper.instance.setStaveCallback(handler as CallBackDelegate);
                    AndroidCallbackHelper.instance.setAudioMode(AndroidCallbackHelper.StaveMode);
                } else if (mode == AndroidCallbackHelper.TunerMode)
                {
                    AndroidCallbackHelper.instance.setTunerCallback(handler as TuneCallBackDelegate);
                    AndroidCallbackHelper.instance.setAudioMode(AndroidCallbackHelper.TunerMode);
                }
            }
            else if(PlatformUtil.isIOS())
            {
            }
        }
        
        
        public static void setAndroidCallbackNone() {
            Debug.Log("_________AudioProcess_______ setAndroidCallbackNone");
            AndroidCallbackHelper.instance.setAudioMode(AndroidCallbackHelper.NoneMode);
        }
        
        /// <summary>
        /// 分发音频事件
        /// </summary>
        public static void audioDispatch(AudioEvent audioEvent)
        {
            Debug.Log("_________AudioProcess_______ audioDispatch audioEvent duration = " + audioEvent.duration);
            IntPtr sArrPtr = IntPtr.Zero;
            IntPtr tuneArrPtr = IntPtr.Zero;
            IntPtr aPtr = unConvertAudioEvent(audioEvent, ref sArrPtr, ref tuneArrPtr);

            if (!PlatformUtil.isWin())
            {
                AudioProcess_Internal.audioProcess_audioDispatch(audioProcessPtr, aPtr);
            }
            
            if (sArrPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(sArrPtr);
            }
            if(tuneArrPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(tuneArrPtr);
            }
            
            Marshal.FreeHGlobal(aPtr);
        }

        /// <summary>
        /// 开始调音分析
        /// </summary>
        public static void startTune()
        {
        }

        /// <summary>
        /// 开始调音分析  根据传入的弦的目标频率数组
        /// </summary>
        public static void startTuneWithTuneArr(byte[] tuneArr)
        {
        }

        /// <summary>
        /// 开始调音分析  根据传入的弦的目标频率数组  和乐谱的key调制
        /// </summary>
        public static void startTuneWithTuneArrAndKey(byte[] tuneArr, int key)
        {
        }

        /// <summary>
        /// 开始和弦演奏分析
        /// </summary>
        public static void startChordTune()
        {
        }

        /// <summary>
        /// 设置和弦信息
        /// </summary>
        /// <param name="tuneArr">和弦指型数组 [数组长度1-6] 从low到high 每根弦的按弦品数，品数是负数表示该弦不需要发音  比如 [-1,3,2,0,1,0]表示c和弦按弦指型</param>
        /// <param name="capo">1-12 表示第几品放了变调夹</param>
        /// <param name="key">乐曲的key  C - B 12个调</param>
        public static void setChordInfor(int[] tuneArr, int capo, int key)
        {
            int length = tuneArr.Length;
            IntPtr aPtr = tuneArr.unConvertArr(false);

            if (!PlatformUtil.isWin())
            {
                AudioProcess_Internal.audioProcess_setChordInfor(audioProcessPtr, aPtr, length, capo, key);
            }
            Marshal.FreeHGlobal(aPtr);
            
            Debug.Log("_________AudioProcess_______ audioProcess_setChordInfor");
        }
        
        public static void playAllTracks() {
            if (!PlatformUtil.isWin())
            {
                AudioProcess_Internal.audioProcess_playAllTracks(audioProcessPtr);
            }
            Debug.Log("_________AudioProcess_______ audioProcess_playAllTracks");
        }
        
        public static void stopAllTracks() {
            if (!PlatformUtil.isWin())
            {
                AudioProcess_Internal.audioProcess_stopAllTracks(audioProcessPtr);
            }
            Debug.Log("_________AudioProcess_______ audioProcess_stopAllTracks");
        }
        
        public static void setTrackSpeed(float speed) {}

        public static void silentTrack(int trackIndex) {
            Debug.Log("_________AudioProcess_______ audioProcess_silentTrack " + trackIndex);
            if (!PlatformUtil.isWin())
            {
                AudioProcess_Internal.audioProcess_silentTrack(audioProcessPtr, trackIndex);
            }
        }

        public static void resumeSilentTrack(int trackIndex) {
            Debug.Log("_________AudioProcess_______ resumeSilentTrack" + trackIndex);
            if (!PlatformUtil.isWin())
            {
                AudioProcess_Internal.audioProcess_resumeSilentTrack(audioProcessPtr, trackIndex);
            }
        }
        
        public static void setTrackStartTime(int trackIndex, float startTime) {
            if (!PlatformUtil.isWin())
            {
                AudioProcess_Internal.audioProcess_setTrackStartTime(audioProcessPtr, trackIndex, startTime);
            }
        }
        
        /// <summary>
        /// 添加音乐背景音乐
        /// </summary>
        public static void addAudioTrackFileName(string fileName, int duration)
        {
            Debug.Log("_________AudioProcess_______ addAudioTrackFile duration= " + duration + " Name = " + fileName);
            IntPtr aPtr = Marshal.StringToHGlobalAuto(fileName);
            AudioProcess_Internal.audioProcess_addAudioTrackFileName(audioProcessPtr, duration, aPtr);
            Marshal.FreeHGlobal(aPtr);
        }
        
        public static void clearAllTracks(){
            Debug.Log("_________AudioProcess_______ audioProcess_clearAllTracks");
            if (!PlatformUtil.isWin())
            {
                AudioProcess_Internal.audioProcess_clearAllTracks(audioProcessPtr);
            }
        }
        
        /// <summary>
        /// 开始控制音频波形处理
        /// </summary>
        public static void startControl()
        {
        }

        public static void changeChannel(int channelIndex)
        {
        }
        
        public static void enableES(int flag) {
            Debug.Log("_________AudioProcess_______ enableES " + flag);
            AudioProcess_Internal.audioProcess_enableES(audioProcessPtr, flag);
        }
        
        public static void enableRecognize(int flag) {
            Debug.Log("_________AudioProcess_______ enableRecognize " + flag);
            if (audioProcessPtr != IntPtr.Zero)
            {
                AudioProcess_Internal.audioProcess_enableRecognize(audioProcessPtr, flag);
            }

            setPlayVolume(-1500);
        }
        
        public static void enableCal(int flag) {
            Debug.Log("_________AudioProcess_______ audioProcess_enableCal " + flag);
        }
        
        public static void enableTuneCal(int flag) {
       
            Debug.Log("_________AudioProcess_______ audioProcess_enableTuneCal " + flag);

            AudioProcess_Internal.audioProcess_enableTuneCal(audioProcessPtr, flag);
  
        }
        
        public static void enableChordCal(int flag) {
            Debug.Log("_________AudioProcess_______ audioProcess_enableChordCal " + flag);
            AudioProcess_Internal.audioProcess_enableChordCal(audioProcessPtr, flag);
        }
        
        public static void enableRecordVolumeCal(int flag) {

            Debug.Log("_________AudioProcess_______ audioProcess_enableRecordVolumeCal "+ flag);
            AudioProcess_Internal.audioProcess_enableRecordVolumeCal(audioProcessPtr, flag);
        }
        
        public static void setRecordVolumeCallback( RecordVolumeDelegate callback) {
            Debug.Log("_________AudioProcess_______ audioWrap_setRecrodVolumeCallBack ");
            AndroidCallbackHelper.instance.setVolumeCallback(callback);
        }
        
        public static void setPlayVolume(int level) {
            Debug.Log("_________AudioProcess_______ setPlayVolume = " + level);
            if (audioProcessPtr != IntPtr.Zero)
            {
                AudioProcess_Internal.audioProcess_setAudioPlayVolume(audioProcessPtr, level);
            }
            
        }
        
        public static int getPlayVolume() {
            int volume = AudioProcess_Internal.audioProcess_getAudioPlayVolume(audioProcessPtr);
            Debug.Log("_________AudioProcess_______ getPlayVolume = " + volume);
            return volume;
        }
        public static void setPlayType(int type) { } 
 
        public static int playType() {
            return 0;
        }

        public static void debugSamplate(int flag) {}

        public static void debugFree(int flag) {}
        
        /// <summary>
        /// 开始调用播放参数
        /// </summary>
        public static void start()
        {  
            Debug.Log("_________AudioProcess_______ audioProcess_start");
            AudioProcess_Internal.audioProcess_start(audioProcessPtr);
        }
 
        /// <summary>
        /// 暂停调用播放参数
        /// </summary>
        public static void pause()
        {
            if (audioProcessPtr != IntPtr.Zero)
            {
                Debug.Log("_________AudioProcess_______ audioProcess_pause");
                AudioProcess_Internal.audioProcess_pause(audioProcessPtr);
            }
        }
  
        
        public static void free() {
            Debug.Log("_________AudioProcess_______ audioProcess_free ");
            if (!PlatformUtil.isWin())
            {
                AudioProcess_Internal.audioProcess_free(audioProcessPtr);
                audioProcessPtr = IntPtr.Zero;       
            }
        }
        
        public static void audioSession_init() {}

        public static void resetAudioSession() {}

        public static float audioSession_getSamplate(int type) {
            return 0;
        }
        
        
        
        /// <summary>
        /// 指板转化为数据矩阵
        /// </summary>
        /// <param name="fretArr"></param>
        /// <param name="stringBegin"></param>
        /// <returns></returns>
        public static int[] fretArrToDataArr(sbyte[] fretArr, int stringBegin = 1) {
            int length = fretArr.Length;
            int fretCounts = 0;
            for (int i = 0; i < length; ++i) {
                if (fretArr[i] != -1) {
                    ++fretCounts;
                }
            }
            int[] dataArr = new int[fretCounts * 2];
            int pairIndex = 0;

            for (int i = 0; i < length; ++i) {
                int fret = fretArr[i];
                if (fret != -1) {
                    dataArr[pairIndex * 2] = (i + stringBegin);
                    dataArr[pairIndex * 2 + 1] = fret;
                    ++pairIndex;
                }
            }
            return dataArr;
        }
        //   0 0      0 5      0 9      0 2
        //   1 -5     1 0      1 4      1 -3
        //   2 -9     2 -4     2 0      2 -7
        //   3 -2     3 3      3 7      3 0

        public static bool isInUkuleleArr(int[] dataArr, int x , int y) {
            int length = dataArr.Length / 2;
            bool isfind = false;
            int strNum = 0;
            int fret = 0;

            for (int i = 0; i < length; ++i) {
                strNum = dataArr[i * 2];
                fret = dataArr[i * 2 + 1];

                if (strNum == 0) {
                    if (x == 0) {
                        if ((y - fret) == 0) {
                            isfind = true;
                        }
                    }
                    else if (x == 1) {
                        if ((y - fret) == 5) {
                            isfind = true;
                        }
                    }
                    else if (x == 2) {
                        if ((y - fret) == 9) {
                            isfind = true;
                        }
                    }
                    else if (x == 3) {
                        if ((y - fret) == 2) {
                            isfind = true;
                        }
                    }
                }
                else if (strNum == 1) {
                    if (x == 0) {
                        if ((y - fret) == -5) {
                            isfind = true;
                        }
                    }
                    else if (x == 1) {
                        if ((y - fret) == 0) {
                            isfind = true;
                        }
                    }
                    else if (x == 2) {
                        if ((y - fret) == 4) {
                            isfind = true;
                        }
                    }
                    else if (x == 3) {
                        if ((y - fret) == -3) {
                            isfind = true;
                        }
                    }
                }
                else if (strNum == 2) {
                    if (x == 0) {
                        if ((y - fret) == -9) {
                            isfind = true;
                        }
                    }
                    else if (x == 1) {
                        if ((y - fret) == -4) {
                            isfind = true;
                        }
                    }
                    else if (x == 2) {
                        if ((y - fret) == 0) {
                            isfind = true;
                        }
                    }
                    else if (x == 3) {
                        if ((y - fret) == -7) {
                            isfind = true;
                        }
                    }
                }
                else if (strNum == 3) {
                    if (x == 0) {
                        if ((y - fret) == -2) {
                            isfind = true;
                        }
                    }
                    else if (x == 1) {
                        if ((y - fret) == 3) {
                            isfind = true;
                        }
                    }
                    else if (x == 2) {
                        if ((y - fret) == 7) {
                            isfind = true;
                        }
                    }
                    else if(x == 3) {
                        if ((y - fret) == 0) {
                            isfind = true;
                        }
                    }
                }

                if (isfind) {
                    break;
                }
            }
            return isfind;
        }
        
        //曲子数据

        public static IntPtr unConvertAudioEvent(AudioEvent audioEvent, ref IntPtr sPtr, ref IntPtr tPtr) {
            IntPtr aPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AudioProcess_Internal.AudioEvent)));
            AudioProcess_Internal.AudioEvent audioEventStr = new AudioProcess_Internal.AudioEvent();

            if (audioEvent.soundArr != null) {
                IntPtr soundArrPtr = audioEvent.soundArr.unConvertArr(false);
                audioEventStr.soundArr = soundArrPtr;
                audioEventStr.soundLength = audioEvent.soundArr.Length;
                sPtr = soundArrPtr;

            }
            if (audioEvent._tuneArr != null) {

                IntPtr tuneArrPtr = audioEvent._tuneArr.unConvertArr(false);
                audioEventStr._tuneArr = tuneArrPtr;
                audioEventStr._stringNum = (byte)(audioEvent._tuneArr.Length);
                tPtr = tuneArrPtr;
            }
            
            audioEventStr.timeStamp = audioEvent.timeStamp;
            audioEventStr.duration = audioEvent.duration;
            audioEventStr.beatIndex = audioEvent.beatIndex;
            audioEventStr._adKey = audioEvent._adKey;

            PtrConvert.PtrConvert.StructureToPtr(audioEventStr, aPtr, false);
            return aPtr;
        }
        
        public static void create(int ver) { }

    };
    
public class AudioProcess_Internal
{
	
	#if UNITY_IOS
	private const String PluginName = "__Internal";
	#else
	private const String PluginName = "native-lib";
	#endif
	
	/// <summary>
	/// 创建Sdk实例
	/// </summary>
	/// <param name="sampleRate">采样率</param>
	[DllImport(PluginName)]
	public static extern IntPtr audioProcess_new(int sampleRate);
	
	/// <summary>
	/// 启用识别
	/// </summary>
	/// <param name="flag">是否启用</param>
	[DllImport(PluginName)]
	public static extern IntPtr audioProcess_enableRecognize(IntPtr ptr, int flag);
	
	/// <summary>
	/// 添加背景音乐
	/// </summary>
	/// <param name="fileNamePtr">文件名称</param>
	/// <param name="duration">音乐时长</param>
	[DllImport(PluginName)]
	public static extern void audioProcess_addAudioTrackFileName(IntPtr ptr, int duration, IntPtr fileNamePtr);
	
	/// <summary>
	/// 测试设备音频延迟
	/// </summary>
	[DllImport(PluginName)]
	public static extern void audioProcess_testDeviceAudioDelay(IntPtr ptr, int trackDuration, IntPtr url);
	
	/// <summary>
	/// 设置音频延迟 一般由audioProcess_testDeviceAudioDelay 回调设置,或者sdk内部自动设置
	/// </summary>
	/// <param name="delayTime">音频 延迟时间 单位为毫秒ms</param>
	[DllImport(PluginName)]
	public static extern void audioProcess_setAudioDelay(IntPtr ptr, float delayTime);
	
	/// <summary>
	/// 获取音频音量
	/// </summary>
	/// <returns>当前音频音量</returns>
	[DllImport(PluginName)]
	public static extern int audioProcess_getAudioPlayVolume(IntPtr ptr);

	/// <summary>
	/// 设置音频音量
	/// </summary>
	/// <param name="level">更改音频播放音量 范围 -6000 to 2000 单位dB</param>
	[DllImport(PluginName)]
	public static extern void audioProcess_setAudioPlayVolume(IntPtr ptr, int level);

	/// <summary>
	/// 设置录音的阈值
	/// </summary>
	/// <param name="db">-40 to 0</param>
	[DllImport("AudioAnalyze")]
	public static extern void setFilterDB(float db);
	
	/// <summary>
	/// 启动Sdk
	/// </summary>
	[DllImport(PluginName)]
	public static extern void audioProcess_start(IntPtr ptr);
	
	/// <summary>
	/// 暂停Sdk
	/// </summary>
	[DllImport(PluginName)]
	public static extern void audioProcess_pause(IntPtr ptr);
	
	/// <summary>
	/// 销毁Sdk
	/// </summary>
	[DllImport(PluginName)]
	public static extern void audioProcess_free(IntPtr ptr);
	
	/// <summary>
	/// 启动音效
	/// </summary>
	[DllImport(PluginName)]
	public static extern void audioProcess_enableES(IntPtr ptr, int flag);
	
	/// <summary>
	/// 启动调音分析
	/// </summary>
	[DllImport(PluginName)]
	public static extern float audioProcess_enableTuneCal(IntPtr ptr, int flag);
	
	/// <summary>
	///  启动和弦分析
	/// </summary>
	/// <param name="flag"></param>
	[DllImport(PluginName)]
	public static extern float audioProcess_enableChordCal(IntPtr ptr, int flag);
	
	/// <summary>
	///  启动录音音量分析
	/// </summary>
	/// <param name="flag"></param>
	[DllImport(PluginName)]
	public static extern float audioProcess_enableRecordVolumeCal(IntPtr ptr, int flag);
	
	/// <summary>
	/// 设置播放背景轨道的开始时间
	/// </summary>
	/// <param name="index">轨道下标</param>
	/// <param name="startTime">开始时间 单位毫秒</param>
	[DllImport(PluginName)]
	public static extern void audioProcess_setTrackStartTime(IntPtr ptr, int index, float startTime);
	
	/// <summary>
	/// 开始播放背景音乐
	/// </summary>
	[DllImport(PluginName)]
	public static extern void audioProcess_playAllTracks(IntPtr ptr);
	
	/// <summary>
	/// 停止播放背景音乐
	/// </summary>
	[DllImport(PluginName)]
	public static extern void audioProcess_stopAllTracks(IntPtr ptr);

	/// <summary>
	/// 消音
	/// </summary>
	[DllImport(PluginName)]
	public static extern void audioProcess_silentTrack(IntPtr ptr, int index);
	
	/// <summary>
	/// 恢复消音的轨道
	/// </summary>
	[DllImport(PluginName)]
	public static extern void audioProcess_resumeSilentTrack(IntPtr ptr, int index);
	
	/// <summary>
	/// 去掉所有的背景音乐
	/// </summary>
	[DllImport(PluginName)]
	public static extern void audioProcess_clearAllTracks(IntPtr ptr);
	
	/// <summary>
	/// 设置和弦信息
	/// </summary>
	/// <param name="tuneArrPtr"></param>
	/// <param name="length"></param>
	/// <param name="capo"></param>
	/// <param name="key"></param>
	[DllImport(PluginName)]
	public static extern void audioProcess_setChordInfor(IntPtr ptr, IntPtr tuneArrPtr, int length, int capo, int key);

	/// <summary>
	/// 设置和弦指型
	/// </summary>
	/// <param name="dataArrPtr">用户输入的指法数组 格式为[2,3,3,2,1,1] 跟弦数组的第一根弦对应</param>
	[DllImport(PluginName)]
	public static extern IntPtr audioProcess_setChordFreArr(IntPtr ptr, IntPtr dataArrPtr, int length, IntPtr validArrPtr, int validLength);
	
	
	[DllImport(PluginName)]
	public static extern void audioProcess_audioDispatch(IntPtr ptr, IntPtr audioEventPtr);

	/// -----------
	/// 曲子数据
	/// -----------
	///
	public struct AudioEvent
	{
		public UInt64 timeStamp;
		public float      duration;
		public IntPtr soundArr;       //int8 (*sArr)[6]
		public Int32       soundLength;
		public Int32       beatIndex;
		public IntPtr _tuneArr;       // uint8_t (*tuneArr)[6]
		public Byte        _stringNum;
		public Int32       _adKey;
		
	};

	[DllImport(PluginName)]
	public static extern UInt64 getTimeStamp();
	
}
}

public struct TunerRule
{
	public int    pos;
	public string name;
	public float  fre;
	public float  minFre;
	public float  maxFre;
	public float  cursorStep;
	public string resName;

	public TunerRule(int pos, string name, float fre, float min, float max, float step, string res)
	{
		this.pos = pos;
		this.name = name;
		this.fre = fre;
		this.minFre = min;
		this.maxFre = max;
		this.cursorStep = step;
		this.resName = res;
	}
}
