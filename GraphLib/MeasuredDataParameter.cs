/*
 * Describes how one stored measurement was taken: its identity, oscillator signal, sweep,
 * integration and delay settings, analysis mode and correction flags. Every value is passed to the
 * constructor and exposed only through getters, so an instance does not change after it is built.
 * Sweep resolution, integration and delay each come in two forms: a step count or hertz, a cycle
 * count or seconds. Each is modelled as an abstract base with two subclasses whose ToString joins
 * the number to its unit.
 */
namespace GraphLib
{
    /// <summary>
    /// 測定データの設定パラメータ
    /// </summary>
    public class MeasuredDataParameter
    {
        /// <summary>
        /// ON/OFF設定値
        /// </summary>
        public static class SwitchMode
        {
            /// <summary>
            /// The value the int ON/OFF fields hold when a feature is on; the field comments give 0
            /// for off.
            /// </summary>
            public const int ON = 1;
        }

        /// <summary>
        /// バイアス出力コネクタ設定値
        /// </summary>
        public static class BiasOutputConnectorMode
        {
            /// <summary>
            /// Constant 0 named OSC, for comparison with BiasOutputConnector.
            /// </summary>
            public const int OSC = 0;
        }

        /// <summary>
        /// The base exposes no value, only an abstract ToString; the number itself is reached by
        /// casting to SweepResolutionSteps or SweepResolutionHertz.
        /// </summary>
        public abstract class SweepResolution
        {
            public override abstract string ToString();
        }

        public class SweepResolutionSteps : SweepResolution
        {
            private string unit;
            private short sweepResolution;

            public short SweepResolution
            {
                get { return sweepResolution; }
            }

            /// <summary>
            /// sweepType chooses the unit text: 0 is log steps per sweep, 1 is log steps per decade
            /// and 2 is linear steps per sweep; any other value leaves the unit empty.
            /// </summary>
            public SweepResolutionSteps(short sweepResolution, int sweepType)
            {
                this.sweepResolution = sweepResolution;
                this.unit = "";
                switch (sweepType)
                {
                    case 0: unit = "Log steps/sweep"; break;
                    case 1: unit = "Log steps/decade"; break;
                    case 2: unit = "Lin steps/sweep"; break;
                    default: break;
                }
            }

            public override string ToString()
            {
                // The number and the unit are joined with no space, so 100 steps with sweepType 1
                // print as 100Log steps/decade.
                return sweepResolution.ToString() + unit;
            }

        }
        public class SweepResolutionHertz : SweepResolution
        {
            /// <summary>
            /// スイープ分解能[Hz]
            /// </summary>
            private double sweepResolution;
            public double SweepResolution
            {
                get { return sweepResolution; }
            }

            public SweepResolutionHertz(double sweepResolution)
            {
                this.sweepResolution = sweepResolution;
            }

            public override string ToString()
            {
                // The number uses the default double text for the current culture, then Hz is
                // added; 12.5 prints as 12.5Hz in a culture that uses a period.
                return sweepResolution.ToString() + "Hz";
            }

        }



        /// <summary>
        /// Has the same two-form layout as SweepResolution: a cycle count stored as a short, or a
        /// duration in seconds stored as a double.
        /// </summary>
        public abstract class IntegralType
        {
            public override abstract string ToString();
        }
        public class IntegralTypeCycle : IntegralType
        {
            /// <summary>
            /// 測定計算のフーリエの学習サイクル数
            /// </summary>
            private short integralCycle;

            public short IntegralCycle
            {
                get { return integralCycle; }
            }


            public IntegralTypeCycle(short integralCycle)
            {
                this.integralCycle = integralCycle;
            }

            public override string ToString()
            {
                // 50 cycles print as 50cycle.
                return integralCycle.ToString() + "cycle";
            }
        }
        public class IntegralTypeSecond : IntegralType
        {
            /// <summary>
            /// 測定計算のフーリエの学習時間[sec]
            /// </summary>
            private double integralTime;

            public double IntegralTime
            {
                get { return integralTime; }
            }


            public IntegralTypeSecond(double integralTime)
            {
                this.integralTime = integralTime;
            }

            public override string ToString()
            {
                // 0.5 seconds print as 0.5sec, with the decimal separator of the current culture.
                return integralTime.ToString() + "sec";
            }
        }


        /// <summary>
        /// Used for both startDelay and delay, and each of the two can be in cycles or in seconds
        /// on its own.
        /// </summary>
        public abstract class DelayType
        {
            public override abstract string ToString();
        }
        public class DelayTypeCycle : DelayType
        {
            /// <summary>
            /// 測定ディレイのサイクル数
            /// </summary>
            private short delayCycle;

            public short DelayCycle
            {
                get { return delayCycle; }
            }

            public DelayTypeCycle(short delayCycle)
            {
                this.delayCycle = delayCycle;
            }

            public override string ToString()
            {
                // 3 cycles print as 3cycle.
                return delayCycle.ToString() + "cycle";
            }
        }
        public class DelayTypeSecond : DelayType
        {
            /// <summary>
            /// 測定ディレイの測定時間[sec]
            /// </summary>
            private double delayTime;

            public double DelayTime
            {
                get { return delayTime; }
            }

            public DelayTypeSecond(double delayTime)
            {
                this.delayTime = delayTime;
            }

            public override string ToString()
            {
                return delayTime.ToString() + "sec";
            }
        }

        /// <summary>
        /// 測定結果データのデータ種類
        /// </summary>
        private short dataType;

        /// <summary>
        /// 測定結果データのデータ番号
        /// </summary>
        private short dataNum;

        /// <summary>
        /// 測定結果データの測定状態
        /// </summary>
        private short dataState;

        /// <summary>
        /// 測定結果データの測定日時
        /// </summary>
        private string datetime;

        /// <summary>
        /// 測定結果データのデータ名称
        /// </summary>
        private string dataTitle;

        /// <summary>
        /// 測定条件の掃引信号のAC信号電圧/電流信号のAC信号電流[V/A]または[VMS/AMS]
        /// </summary>
        private double oscAmplitude;

        /// <summary>
        /// 測定条件の掃引信号のDCバイアス設定値[V/A]
        /// </summary>
        private double oscDcBias;

        /// <summary>
        /// 掃引信号の波形
        /// </summary>
        private short oscWave;

        /// <summary>
        /// 測定計算に使用するデータ群の周波数/時間/X軸の信号レベルの最大値
        /// </summary>
        private double sweepMaxFrequency;

        /// <summary>
        /// 測定計算に使用するデータ群の周波数/時間/X軸の信号レベルの最小値
        /// </summary>
        private double sweepMinFrequency;

        /// <summary>
        /// 測定計算に使用するデータ群の掃引タイプ
        /// </summary>
        private short sweepType;

        /// <summary>
        /// 測定計算に使用するデータ群の掃引分解能
        /// </summary>
        private MeasuredDataParameter.SweepResolution sweep;

        /// <summary>
        /// 測定計算のフーリエの学習サイクル数または学習秒
        /// </summary>
        private MeasuredDataParameter.IntegralType integration;

        /// <summary>
        /// 測定ディレイのサイクル数または秒
        /// </summary>
        private MeasuredDataParameter.DelayType startDelay;

        /// <summary>
        /// 測定ディレイのサイクル数または秒
        /// </summary>
        private MeasuredDataParameter.DelayType delay;

        /// <summary>
        /// 選択測定次数（DCを0とした）
        /// </summary>
        private short harmonicOrder;

        /// <summary>
        /// 測定パラメータの解析モード
        /// </summary>
        private short measurementMode;

        /// <summary>
        /// オートインテグレーションのON/OFFの情報
        /// </summary>
        private int autoIntegral;

        /// <summary>
        /// 低速高密度掃引のON/OFFの情報
        /// </summary>
        private int lowSpeedHighDensitySweep;

        /// <summary>
        /// 振幅補正条件としてよりゲインが大きい（よりインピーダンスが低い）方を補正　0=OFF, 1=ON
        /// </summary>
        private int amplitudeCompression;

        /// <summary>
        /// 電圧スロープ補正モード　0=OFF, 1=ON
        /// </summary>
        private int voltageSlopeCorrection;

        /// <summary>
        /// CH1 入力レンジ 位相値確定によるレンジホールド時のレンジ値
        /// </summary>
        private double ch1Range;

        /// <summary>
        /// CH2 入力レンジ 位相値確定によるレンジホールド時のレンジ値
        /// </summary>
        private double ch2Range;

        /// <summary>
        /// バイアス出力コネクタ
        /// </summary>
        private int biasOutputConnector;

        /// <summary>
        /// The getters return the constructor's values unchanged; the short codes are stored as
        /// given, with no range check.
        /// </summary>
        public short DataType
        {
            get { return dataType; }
        }

        public short DataNum
        {
            get { return dataNum; }
        }

        public short DataState
        {
            get { return dataState; }
        }

        public string Datetime
        {
            get { return datetime; }
        }

        public string DataTitle
        {
            get { return dataTitle; }
        }

        public double OscAmplitude
        {
            get { return oscAmplitude; }
        }

        public double OscDcBias
        {
            get { return oscDcBias; }
        }

        public short OscWave
        {
            get { return oscWave; }
        }

        public double SweepMaxFrequency
        {
            get { return sweepMaxFrequency; }
        }

        public double SweepMinFrequency
        {
            get { return sweepMinFrequency; }
        }

        public short SweepType
        {
            get { return sweepType; }
        }

        public MeasuredDataParameter.SweepResolution Sweep
        {
            get { return sweep; }
        }

        public MeasuredDataParameter.IntegralType Integration
        {
            get { return integration; }
        }

        public MeasuredDataParameter.DelayType StartDelay
        {
            get { return startDelay; }
        }

        public MeasuredDataParameter.DelayType Delay
        {
            get { return delay; }
        }

        public short HarmonicOrder
        {
            get { return harmonicOrder; }
        }

        public short MeasurementMode
        {
            get { return measurementMode; }
        }

        /// <summary>
        /// Property names differ from their fields here: AutoIntegration reads autoIntegral and
        /// SlowSweep reads lowSpeedHighDensitySweep.
        /// </summary>
        public int AutoIntegration
        {
            get { return autoIntegral; }
        }

        public int SlowSweep
        {
            get { return lowSpeedHighDensitySweep; }
        }

        public int AmplitudeCompression
        {
            get { return amplitudeCompression; }
        }

        public int VoltageSlopeCorrection
        {
            get { return voltageSlopeCorrection; }
        }

        public double Ch1Range
        {
            get { return ch1Range; }
        }

        public double Ch2Range
        {
            get { return ch2Range; }
        }

        public int BiasOutputConnector
        {
            get { return biasOutputConnector; }
        }

        // コンストラクタ
        public MeasuredDataParameter(
            short dataType, short dataNum, short dataState, string datetime, string dataTitle,
            double oscAmplitude, double oscDcBias, short oscWave, double sweepMaxFrequency, double sweepMinFrequency,
            short sweepType, SweepResolution sweepResolution, IntegralType integralType, DelayType startDelayType, DelayType delayType,
            short harmonicOrder, short measurementMode, int autoIntegral, int lowSpeedHighDensitySweep, int amplitudeCompression,
            int voltageSlopeCorrection, double ch1Range, double ch2Range, int biasOutputConnector
        )
        {
            // Each argument goes to its own field. The resolution, integration and delay objects
            // are shared by reference, and because those classes have no setters, sharing them
            // cannot change this instance.
            this.dataType = dataType;
            this.dataNum = dataNum;
            this.dataState = dataState;
            this.datetime = datetime;
            this.dataTitle = dataTitle;
            this.oscAmplitude = oscAmplitude;
            this.oscDcBias = oscDcBias;
            this.oscWave = oscWave;
            this.sweepMaxFrequency = sweepMaxFrequency;
            this.sweepMinFrequency = sweepMinFrequency;
            this.sweepType = sweepType;
            this.sweep = sweepResolution;
            this.integration = integralType;
            this.startDelay = startDelayType;
            this.delay = delayType;
            this.harmonicOrder = harmonicOrder;
            this.autoIntegral = autoIntegral;
            this.amplitudeCompression = amplitudeCompression;
            this.measurementMode = measurementMode;
            this.lowSpeedHighDensitySweep = lowSpeedHighDensitySweep;
            this.voltageSlopeCorrection = voltageSlopeCorrection;
            this.ch1Range = ch1Range;
            this.ch2Range = ch2Range;
            this.biasOutputConnector = biasOutputConnector;
        }



        /// <summary>
        /// Returns the same datetime string as the Datetime property.
        /// </summary>
        public string getDataTime()
        {
            return this.datetime;
        }

    }
}
