/*
 * Feeds raw receiver data, chunk by chunk, to one decoder chosen by Codetype and gathers what it
 * yields into per-kind lists held here. Each ParseByteArray call creates the decoder on first use
 * and decodes the chunk. Then, for every output kind the decoder reports finished, it moves that
 * output into the matching list through Take, which raises this object's own flag for that kind.
 * Each Get method returns its list, empties it and clears its flag. InitiliazeDecoder drops every
 * decoder and any undrained output before a new file, and for HRC data velbevanHRCPreread chooses
 * between the single- and dual-station decoders beforehand.
 */
using System;
using System.Collections.Generic;
using GNSSBase.BaseCls;
using Code;

namespace GNSSBase.Decode
{
    /// <summary>
    /// 接收机原始数据解码入口：按Codetype选用对应格式的解码器，分块送入数据，
    /// 收集解码完成的历元、星历、电离层参数和测站坐标。
    /// 本公司各型号接收机（GARVIVEX_*）与UB板卡用BeidouDecoder（分系统电离层参数只有它和海格解码器给出）；
    /// HRC文件是按测站号区分板卡的RTCM3数据流。
    /// 没有解码器的格式（NV08、NV08C等）不解出任何数据。
    /// </summary>
    public class AllBinDataDecode
    {
        /// <summary>
        /// Read on every ParseByteArray call to pick a branch. Decoders already built stay alive
        /// until InitiliazeDecoder. Switching the type mid-stream therefore starts a separate
        /// decoder, and the old one keeps its state.
        /// </summary>
        public ReceiverCodeType Codetype { get; set; }

        /// <summary>
        /// 天宝+北斗板卡组合解码器（TRIMBLE格式使用）
        /// </summary>
        public TrimUniDecoder TrimuniDecoder = new TrimUniDecoder();

        /// <summary>
        /// HRC文件类型：0 单测站数据流，1 两个测站（板卡）的数据流
        /// </summary>
        public int velbevanHRCType = 0;

        /// <summary>
        /// Each of these flags is set once Take has moved at least one item of its kind, and is
        /// cleared by the matching Get method. The GLO, GAL and QZS ionosphere flags are different:
        /// they are only ORed from the BeidouDecoder or HGDecoder, no list here holds such data,
        /// and only InitiliazeDecoder clears them.
        /// </summary>
        public bool _bIs_1004Finished = false;
        public bool _bIs_GPSNavFinished = false;
        public bool _bIs_GLONavFinished = false;
        public bool _bIs_BDSNavFinished = false;
        public bool _bIs_GALNavFinished = false;
        public bool _bIs_1005Finished = false;
        public bool _bIs_ION_Finished = false;
        public bool _bIs_ION_GLO_Finished = false;
        public bool _bIs_ION_BDS_Finished = false;
        public bool _bIs_ION_GAL_Finished = false;
        public bool _bIs_ION_QZS_Finished = false;

        /// <summary>
        /// Holds the station filter. It is copied into a VelbevanDecoder and into the
        /// single-station HRC decoder when each is created. A value of -1 means no station is
        /// chosen.
        /// </summary>
        private int antID = -1;
        /// <summary>
        /// Each decoder is created on first use in ParseByteArray and reused for later chunks of
        /// the same file until InitiliazeDecoder sets it back to null.
        /// </summary>
        private VelbevanDecoder velbevan;
        private NovatelDecoder novatel;
        private NovUniDecoder novuni;
        private BeidouDecoder beidou;
        private HGDecoder haige;
        private ComNavDecoder comnav;
        private QXDecoder qx;
        private UBloxDecoder ublox;
        private JavadDecoder javad;
        private CRTCM3Decode rtcm3;
        private CRTCM2Decoder rtcm2;
        private CMRDeconder cmr;
        private AshtechDecoder ashtech;
        private AshTechOptMessDecoder ashtechMB2;
        private TrimUniHRCDecoder hrcDual;
        private VelbevanHRCDecoder hrcSingle;
        /// <summary>
        /// Holds the bytes given to velbevanHRCPreread. They accumulate over several preread calls.
        /// The HRC branch of ParseByteArray decodes them ahead of its next chunk, then clears them.
        /// </summary>
        private List<byte> hrcPreread = new List<byte>();

        /// <summary>
        /// Holds output moved from the active decoder until the caller drains it with the matching
        /// Get method. Nothing here limits how large these lists grow.
        /// </summary>
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        private List<NavData> GPSNavs = new List<NavData>();
        private List<GLONav> GLONavs = new List<GLONav>();
        private List<CMPNav> CMPNavs = new List<CMPNav>();
        private List<GALNav> GALNavs = new List<GALNav>();
        private List<NFileHeader> IONs = new List<NFileHeader>();
        private List<NFileHeader> IONs_BDS = new List<NFileHeader>();
        private List<double[]> PosXYZList = new List<double[]>();

        public AllBinDataDecode()
        {
            // A new instance starts from the same empty state that a reset gives.
            InitiliazeDecoder();
        }

        /// <summary>
        /// 解码前初始化：丢弃上一个文件的解码器状态和未取走的数据
        /// </summary>
        public void InitiliazeDecoder()
        {
            // Nulling the decoders makes ParseByteArray build fresh ones, so nothing a decoder
            // kept from the previous file carries into the next.
            velbevan = null;
            novatel = null;
            novuni = null;
            beidou = null;
            haige = null;
            comnav = null;
            qx = null;
            ublox = null;
            javad = null;
            rtcm3 = null;
            rtcm2 = null;
            cmr = null;
            ashtech = null;
            ashtechMB2 = null;
            hrcDual = null;
            hrcSingle = null;
            // Clearing the preread buffer and the HRC type sends HRC data back to the
            // single-station decoder until velbevanHRCPreread runs again.
            hrcPreread.Clear();
            velbevanHRCType = 0;
            // TrimuniDecoder is a public field that is never replaced, so it is reset in place
            // rather than set to null.
            TrimuniDecoder.Initialize();

            // Any output not yet taken by a Get method is discarded here. Callers must drain
            // everything they need before resetting.
            GNSSObservs.Clear();
            GPSNavs.Clear();
            GLONavs.Clear();
            CMPNavs.Clear();
            GALNavs.Clear();
            IONs.Clear();
            IONs_BDS.Clear();
            PosXYZList.Clear();
            _bIs_1004Finished = false;
            _bIs_GPSNavFinished = false;
            _bIs_GLONavFinished = false;
            _bIs_BDSNavFinished = false;
            _bIs_GALNavFinished = false;
            _bIs_1005Finished = false;
            _bIs_ION_Finished = false;
            _bIs_ION_GLO_Finished = false;
            _bIs_ION_BDS_Finished = false;
            _bIs_ION_GAL_Finished = false;
            _bIs_ION_QZS_Finished = false;
        }

        /// <summary>
        /// 设置天线号（-1 不指定）。HRC文件中天线号即要保留的测站号。
        /// </summary>
        public void SetAntID(int id)
        {
            // SetAntID updates only an existing VelbevanDecoder. The single-station HRC decoder
            // reads antID only when it is created, so this method never reaches one that already
            // exists.
            antID = id;
            if (velbevan != null) velbevan.AntID = id;
        }

        /// <summary>
        /// HRC文件预读：在正式解码前读入数据，按出现的测站号确定velbevanHRCType。
        /// 预读的数据留到下一次ParseByteArray时先解码。
        /// </summary>
        public void velbevanHRCPreread(byte[] redata, int stidx, int recount)
        {
            // Appends rather than replaces, so several preread calls build one buffer.
            for (int i = 0; i < recount; i++)
            {
                hrcPreread.Add(redata[stidx + i]);
            }
            // Rescans the whole accumulated buffer from position 0 on each call, so a station seen
            // in an earlier preread chunk still counts.
            byte[] buf = hrcPreread.ToArray();
            List<int> stations = new List<int>();
            int pos = 0;
            int start, length, stationId;
            // NextFrame walks the frames from pos and gives each frame's station ID. Negative IDs
            // are skipped, and a station is counted only once.
            while (VelbevanHRCDecoder.NextFrame(buf, ref pos, out start, out length, out stationId))
            {
                if (stationId >= 0 && !stations.Contains(stationId))
                {
                    stations.Add(stationId);
                }
            }
            // Two or more distinct stations select the dual decoder (type 1); one station or none
            // keeps the single-station decoder. For example, stations {3} give 0, and {3, 7} give
            // 1. ParseByteArray checks this value on every HRC chunk, so the preread must come
            // before the first chunk if the whole file is to go through one decoder.
            velbevanHRCType = stations.Count > 1 ? 1 : 0;
        }

        /// <summary>
        /// 解码流字节数组
        /// </summary>
        /// <param name="redata">字节数组</param>
        /// <param name="stidx">起始索引</param>
        /// <param name="recount">字节数</param>
        public void ParseByteArray(byte[] redata, int stidx, int recount)
        {
            // Which output kinds are taken differs by format. For example, the UBLOX branch takes
            // no BDS ephemeris, Galileo ephemeris or station position, and the RTCM2 branch takes
            // only epochs and positions.
            switch (Codetype)
            {
                case ReceiverCodeType.VELBEVAN:
                    // AntID is copied when the decoder is created. Later changes arrive through
                    // SetAntID.
                    if (velbevan == null) velbevan = new VelbevanDecoder { AntID = antID };
                    velbevan.DecodeStream(redata, stidx, recount);
                    if (velbevan._bIs_1004Finished) Take(velbevan.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (velbevan._bIs_GPSNavFinished) Take(velbevan.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (velbevan._bIs_GLONavFinished) Take(velbevan.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (velbevan._bIs_BDSNavFinished) Take(velbevan.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (velbevan._bIs_GALNavFinished) Take(velbevan.GetGALNdatas(), GALNavs, ref _bIs_GALNavFinished);
                    if (velbevan._bIs_ION_Finished) Take(velbevan.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    // The station list is turned into an array only so that it fits Take's array
                    // parameter.
                    if (velbevan._bIs_1005Finished) Take(velbevan.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                // All of these receiver types share one BeidouDecoder. Switching among them
                // without a reset keeps decoding through the same instance.
                case ReceiverCodeType.UNICORE4B0:
                case ReceiverCodeType.GARVIVEX_N72:
                case ReceiverCodeType.GARVIVEX_I80:
                case ReceiverCodeType.GARVIVEX_I70:
                case ReceiverCodeType.GARVIVEX_X90:
                case ReceiverCodeType.GARVIVEX_X91:
                case ReceiverCodeType.GARVIVEX_X900:
                case ReceiverCodeType.GARVIVEX_X91PLUS:
                    if (beidou == null) beidou = new BeidouDecoder();
                    beidou.DecodeStream(redata, stidx, recount);
                    if (beidou._bIs_1004Finished) Take(beidou.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (beidou._bIs_GPSNavFinished) Take(beidou.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (beidou._bIs_GLONavFinished) Take(beidou.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (beidou._bIs_BDSNavFinished) Take(beidou.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (beidou._bIs_GALNavFinished) Take(beidou.GetGALNdatas(), GALNavs, ref _bIs_GALNavFinished);
                    if (beidou._bIs_ION_Finished) Take(beidou.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    // Only this branch and the HAIGE branch fill IONs_BDS with BDS-specific
                    // ionosphere parameters.
                    if (beidou._bIs_ION_BDS_Finished) Take(beidou.GetION_BDSdatas(), IONs_BDS, ref _bIs_ION_BDS_Finished);
                    if (beidou._bIs_1005Finished) Take(beidou.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    // These flags are ORed in from the decoder, so once set they stay set until
                    // InitiliazeDecoder. No data is moved for them.
                    _bIs_ION_GLO_Finished |= beidou._bIs_ION_GLO_Finished;
                    _bIs_ION_GAL_Finished |= beidou._bIs_ION_GAL_Finished;
                    _bIs_ION_QZS_Finished |= beidou._bIs_ION_QZS_Finished;
                    break;
                // HAIGE takes the same output kinds as the BeidouDecoder branch, including the BDS
                // and per-system ionosphere results.
                case ReceiverCodeType.HAIGE:
                    if (haige == null) haige = new HGDecoder();
                    haige.DecodeStream(redata, stidx, recount);
                    if (haige._bIs_1004Finished) Take(haige.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (haige._bIs_GPSNavFinished) Take(haige.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (haige._bIs_GLONavFinished) Take(haige.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (haige._bIs_BDSNavFinished) Take(haige.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (haige._bIs_GALNavFinished) Take(haige.GetGALNdatas(), GALNavs, ref _bIs_GALNavFinished);
                    if (haige._bIs_ION_Finished) Take(haige.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    if (haige._bIs_ION_BDS_Finished) Take(haige.GetION_BDSdatas(), IONs_BDS, ref _bIs_ION_BDS_Finished);
                    if (haige._bIs_1005Finished) Take(haige.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    _bIs_ION_GLO_Finished |= haige._bIs_ION_GLO_Finished;
                    _bIs_ION_GAL_Finished |= haige._bIs_ION_GAL_Finished;
                    _bIs_ION_QZS_Finished |= haige._bIs_ION_QZS_Finished;
                    break;
                // NovAtel takes neither BDS-specific ionosphere nor any per-system ionosphere
                // flag.
                case ReceiverCodeType.NOVATEL:
                    if (novatel == null) novatel = new NovatelDecoder();
                    novatel.DecodeStream(redata, stidx, recount);
                    if (novatel._bIs_1004Finished) Take(novatel.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (novatel._bIs_GPSNavFinished) Take(novatel.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (novatel._bIs_GLONavFinished) Take(novatel.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (novatel._bIs_BDSNavFinished) Take(novatel.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (novatel._bIs_GALNavFinished) Take(novatel.GetGALNdatas(), GALNavs, ref _bIs_GALNavFinished);
                    if (novatel._bIs_ION_Finished) Take(novatel.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    if (novatel._bIs_1005Finished) Take(novatel.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                // UNICORE takes no Galileo ephemeris, unlike the UNICORE4B0 branch above.
                case ReceiverCodeType.UNICORE:
                    if (novuni == null) novuni = new NovUniDecoder();
                    novuni.DecodeStream(redata, stidx, recount);
                    if (novuni._bIs_1004Finished) Take(novuni.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (novuni._bIs_GPSNavFinished) Take(novuni.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (novuni._bIs_GLONavFinished) Take(novuni.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (novuni._bIs_BDSNavFinished) Take(novuni.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (novuni._bIs_ION_Finished) Take(novuni.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    if (novuni._bIs_1005Finished) Take(novuni.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                case ReceiverCodeType.COMNAV:
                    if (comnav == null) comnav = new ComNavDecoder();
                    comnav.DecodeStream(redata, stidx, recount);
                    if (comnav._bIs_1004Finished) Take(comnav.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (comnav._bIs_GPSNavFinished) Take(comnav.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (comnav._bIs_GLONavFinished) Take(comnav.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (comnav._bIs_BDSNavFinished) Take(comnav.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (comnav._bIs_ION_Finished) Take(comnav.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    if (comnav._bIs_1005Finished) Take(comnav.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                case ReceiverCodeType.QX:
                    if (qx == null) qx = new QXDecoder();
                    qx.DecodeStream(redata, stidx, recount);
                    if (qx._bIs_1004Finished) Take(qx.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (qx._bIs_GPSNavFinished) Take(qx.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (qx._bIs_GLONavFinished) Take(qx.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (qx._bIs_BDSNavFinished) Take(qx.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (qx._bIs_ION_Finished) Take(qx.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    if (qx._bIs_1005Finished) Take(qx.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                // u-blox output here stops at epochs, GPS and GLONASS ephemeris, and ionosphere.
                case ReceiverCodeType.UBLOX:
                    if (ublox == null) ublox = new UBloxDecoder();
                    ublox.DecodeStream(redata, stidx, recount);
                    if (ublox._bIs_1004Finished) Take(ublox.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (ublox._bIs_GPSNavFinished) Take(ublox.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (ublox._bIs_GLONavFinished) Take(ublox.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (ublox._bIs_ION_Finished) Take(ublox.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    break;
                case ReceiverCodeType.TOPCON:
                case ReceiverCodeType.JAVAD:
                    // TOPCON and JAVAD share one decoder, which needs Initialize once after
                    // construction and is fed through ParseByteArray rather than DecodeStream.
                    if (javad == null)
                    {
                        javad = new JavadDecoder();
                        javad.Initialize();
                    }
                    javad.ParseByteArray(redata, stidx, recount);
                    if (javad._bIs_1004Finished) Take(javad.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (javad._bIs_GPSNavFinished) Take(javad.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (javad._bIs_GLONavFinished) Take(javad.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (javad._bIs_BDSNavFinished) Take(javad.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (javad._bIs_GALNavFinished) Take(javad.GetGALNdatas(), GALNavs, ref _bIs_GALNavFinished);
                    if (javad._bIs_ION_Finished) Take(javad.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    if (javad._bIs_1005Finished) Take(javad.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                case ReceiverCodeType.TRIMBLE:
                    // TRIMBLE uses the long-lived TrimuniDecoder field. GetRemainGNSSEpochdatas
                    // flushes the epochs it still holds when the file ends.
                    TrimuniDecoder.ParseByteArray(redata, stidx, recount);
                    if (TrimuniDecoder._bIs_1004Finished) Take(TrimuniDecoder.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (TrimuniDecoder._bIs_GPSNavFinished) Take(TrimuniDecoder.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (TrimuniDecoder._bIs_GLONavFinished) Take(TrimuniDecoder.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (TrimuniDecoder._bIs_BDSNavFinished) Take(TrimuniDecoder.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (TrimuniDecoder._bIs_ION_Finished) Take(TrimuniDecoder.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    if (TrimuniDecoder._bIs_1005Finished) Take(TrimuniDecoder.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                case ReceiverCodeType.RTCM3:
                    if (rtcm3 == null) rtcm3 = new CRTCM3Decode();
                    rtcm3.ParseByteArray(redata, stidx, recount);
                    // RTCM3 output is collected by TakeRTCM3, the same routine the single-station
                    // HRC path uses.
                    TakeRTCM3(rtcm3);
                    break;
                case ReceiverCodeType.HUACEHRC:
                case ReceiverCodeType.VELBEVAN_HRC:
                    // Preread bytes are decoded first, through a recursive call into this same
                    // case. The buffer is cleared before recursing; otherwise the inner call would
                    // find it non-empty and recurse forever. The preread data is thus decoded
                    // before the current chunk.
                    if (hrcPreread.Count > 0)
                    {
                        byte[] prebuf = hrcPreread.ToArray();
                        hrcPreread.Clear();
                        ParseByteArray(prebuf, 0, prebuf.Length);
                    }
                    if (velbevanHRCType == 1)
                    {
                        if (hrcDual == null)
                        {
                            hrcDual = new TrimUniHRCDecoder();
                            hrcDual.Initialize();
                            // matchTrimbleEpoch is assigned only here, from TrimuniDecoder, when
                            // the dual decoder is created.
                            hrcDual.matchTrimbleEpoch = TrimuniDecoder.matchTrimbleEpoch;
                        }
                        hrcDual.ParseByteArray(redata, stidx, recount);
                        // The dual-station path takes no ionosphere data.
                        if (hrcDual._bIs_1004Finished) Take(hrcDual.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                        if (hrcDual._bIs_GPSNavFinished) Take(hrcDual.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                        if (hrcDual._bIs_GLONavFinished) Take(hrcDual.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                        if (hrcDual._bIs_BDSNavFinished) Take(hrcDual.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                        if (hrcDual._bIs_GALNavFinished) Take(hrcDual.GetGALNdatas(), GALNavs, ref _bIs_GALNavFinished);
                        if (hrcDual._bIs_1005Finished) Take(hrcDual.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    }
                    else
                    {
                        // staidfiler gets antID only at creation. SetAntID must therefore be
                        // called before the first single-station HRC chunk to pick the station to
                        // keep.
                        if (hrcSingle == null) hrcSingle = new VelbevanHRCDecoder { staidfiler = antID };
                        hrcSingle.ParseByteArray(redata, stidx, recount);
                        // hrcSingle is passed where a CRTCM3Decode is expected, so its output is
                        // taken just as for RTCM3.
                        TakeRTCM3(hrcSingle);
                    }
                    break;
                case ReceiverCodeType.RTCM2:
                    if (rtcm2 == null) rtcm2 = new CRTCM2Decoder();
                    rtcm2.ParseByteArray(redata, stidx, recount);
                    // RTCM2 yields only epochs and station positions here.
                    if (rtcm2._bIs_1004Finished) Take(rtcm2.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (rtcm2._bIs_1005Finished) Take(rtcm2.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                case ReceiverCodeType.CMR:
                    if (cmr == null) cmr = new CMRDeconder();
                    cmr.ParseByteArray(redata, stidx, recount);
                    // CMR yields epochs, GPS and GLONASS ephemeris, and station positions.
                    if (cmr._bIs_1004Finished) Take(cmr.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (cmr._bIs_GPSNavFinished) Take(cmr.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (cmr._bIs_GLONavFinished) Take(cmr.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (cmr._bIs_1005Finished) Take(cmr.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                case ReceiverCodeType.ASHTECH:
                    if (ashtech == null) ashtech = new AshtechDecoder();
                    ashtech.ParseByteArray(redata, stidx, recount);
                    if (ashtech._bIs_1004Finished) Take(ashtech.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (ashtech._bIs_GPSNavFinished) Take(ashtech.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (ashtech._bIs_GLONavFinished) Take(ashtech.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (ashtech._bIs_BDSNavFinished) Take(ashtech.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (ashtech._bIs_ION_Finished) Take(ashtech.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    if (ashtech._bIs_1005Finished) Take(ashtech.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                case ReceiverCodeType.ASHTECHMB2:
                    if (ashtechMB2 == null)
                    {
                        // The static Initialize runs before the first instance is built, and again
                        // each time a fresh decoder is created after a reset.
                        AshTechOptMessDecoder.Initialize();
                        ashtechMB2 = new AshTechOptMessDecoder();
                    }
                    ashtechMB2.ParseByteArray(redata, stidx, recount);
                    if (ashtechMB2._bIs_1004Finished) Take(ashtechMB2.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
                    if (ashtechMB2._bIs_GPSNavFinished) Take(ashtechMB2.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
                    if (ashtechMB2._bIs_GLONavFinished) Take(ashtechMB2.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
                    if (ashtechMB2._bIs_BDSNavFinished) Take(ashtechMB2.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
                    if (ashtechMB2._bIs_ION_Finished) Take(ashtechMB2.GetIONdatas(), IONs, ref _bIs_ION_Finished);
                    if (ashtechMB2._bIs_1005Finished) Take(ashtechMB2.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
                    break;
                default:
                    // 没有解码器的格式：不解出数据
                    break;
            }
        }

        private void TakeRTCM3(CRTCM3Decode d)
        {
            // Takes every kind an RTCM3-type decoder reports except ionosphere, which is never
            // taken for RTCM3 or for single-station HRC data.
            if (d._bIs_1004Finished) Take(d.GetGNSSEpochdatas(), GNSSObservs, ref _bIs_1004Finished);
            if (d._bIs_GPSNavFinished) Take(d.GetGPSNdatas(), GPSNavs, ref _bIs_GPSNavFinished);
            if (d._bIs_GLONavFinished) Take(d.GetGLONdatas(), GLONavs, ref _bIs_GLONavFinished);
            if (d._bIs_BDSNavFinished) Take(d.GetCMPNdatas(), CMPNavs, ref _bIs_BDSNavFinished);
            if (d._bIs_GALNavFinished) Take(d.GetGALNdatas(), GALNavs, ref _bIs_GALNavFinished);
            if (d._bIs_1005Finished) Take(d.GetStationPosList().ToArray(), PosXYZList, ref _bIs_1005Finished);
        }

        private static void Take<T>(T[] datas, List<T> into, ref bool finished)
        {
            // Appends the whole array, but raises the flag only if the array held something, so an
            // empty batch leaves the flag unchanged. For example, 0 new epochs leaves
            // _bIs_1004Finished as it was, while 2 set it true. A null array makes AddRange throw
            // ArgumentNullException.
            into.AddRange(datas);
            if (datas.Length > 0) finished = true;
        }

        public EpochObserv[] GetGNSSEpochdatas()
        {
            // Returns a snapshot and empties the list, so each epoch is handed out once. The flag
            // is cleared even when nothing was waiting.
            EpochObserv[] datas = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return datas;
        }

        /// <summary>
        /// 文件结束时取出解码器中尚未输出的历元
        /// </summary>
        public EpochObserv[] GetRemainGNSSEpochdatas()
        {
            // Only TRIMBLE and the dual HRC decoder are flushed; every other format returns just
            // what is already collected. TRIMBLE is tested first, so while Codetype is TRIMBLE a
            // dual HRC decoder is not flushed.
            if (Codetype == ReceiverCodeType.TRIMBLE)
            {
                GNSSObservs.AddRange(TrimuniDecoder.GetRemainGNSSEpochdatas());
            }
            else if (hrcDual != null)
            {
                GNSSObservs.AddRange(hrcDual.GetRemainGNSSEpochdatas());
            }
            // Flushed epochs and those left from earlier chunks come back together in one array,
            // and the epoch flag is cleared.
            return GetGNSSEpochdatas();
        }

        public NavData[] GetGPSNdatas()
        {
            // Drains in the same way as GetGNSSEpochdatas. Each Get method below returns a
            // snapshot, clears the list and resets its own flag.
            NavData[] datas = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return datas;
        }

        public GLONav[] GetGLONdatas()
        {
            GLONav[] datas = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return datas;
        }

        public CMPNav[] GetCMPNdatas()
        {
            CMPNav[] datas = CMPNavs.ToArray();
            CMPNavs.Clear();
            _bIs_BDSNavFinished = false;
            return datas;
        }

        public GALNav[] GetGALNdatas()
        {
            GALNav[] datas = GALNavs.ToArray();
            GALNavs.Clear();
            _bIs_GALNavFinished = false;
            return datas;
        }

        public NFileHeader[] GetIONdatas()
        {
            // Holds the general ionosphere parameters. BDS-specific ones come from
            // GetION_BDSdatas.
            NFileHeader[] datas = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return datas;
        }

        public NFileHeader[] GetION_BDSdatas()
        {
            NFileHeader[] datas = IONs_BDS.ToArray();
            IONs_BDS.Clear();
            _bIs_ION_BDS_Finished = false;
            return datas;
        }

        public List<double[]> GetStationPosList()
        {
            // Copies into a new list, so the caller keeps its result after the internal list is
            // cleared. The arrays inside are the same objects.
            List<double[]> datas = new List<double[]>(PosXYZList);
            PosXYZList.Clear();
            _bIs_1005Finished = false;
            return datas;
        }
    }
}
