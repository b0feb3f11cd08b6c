/*
 * Runs two VelbevanHRCDecoder instances, beidouDecoder and then trimbleDecoder, over each received
 * byte chunk, moving their GPS, GLONav, BeiDou and GALNav navigation records and station positions
 * into this object's lists. Observation epochs from the two instances are paired by GPS time in a
 * buffer of at most three entries and move to an output list once matched or pushed out by age.
 * Initialize resets everything and gives the instances different staidfiler values, and it has to
 * run before parsing for them to differ. Each getter returns a copy of its list, clears it and
 * lowers its flag; with matchTrimbleEpoch set, beidouDecoder's epochs only supply BackupCmp to
 * epochs already buffered, and GetGNSSEpochdatas releases one epoch at a time.
 */
using System;
using GNSSBase.BaseCls;
using System.Collections.Generic;

namespace GNSSBase.Decode
{
    public class TrimUniHRCDecoder
    {
        public VelbevanHRCDecoder beidouDecoder = new VelbevanHRCDecoder();
        public VelbevanHRCDecoder trimbleDecoder = new VelbevanHRCDecoder();
        public bool _bIs_1004Finished = false;
        public bool _bIs_GPSNavFinished = false;
        public bool _bIs_GLONavFinished = false;
        public bool _bIs_BDSNavFinished = false;
        public bool _bIs_GALNavFinished = false;
        public bool _bIs_1005Finished = false;
        /// <summary>
        /// Each flag goes up in ParseByteArray when items of its kind are appended, and goes down
        /// when its getter empties the list.
        /// </summary>
        public bool _bIs_ION_Finished = false;

        private List<double[]> PosXYZlist = new List<double[]>();
        private List<NFileHeader> IONs = new List<NFileHeader>();
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        private List<NavData> GPSNavs = new List<NavData>();
        private List<GLONav> GLONavs = new List<GLONav>();
        private List<CMPNav> BeidouNavs = new List<CMPNav>();
        private List<GALNav> GALNavs = new List<GALNav>();
        /// <summary>
        /// Epochs still waiting for the other instance, oldest first; an unmatched insertion that
        /// makes three entries pushes out the oldest, so at most two remain afterwards.
        /// </summary>
        private List<EpochObserv> GNSSDataTemBuff = new List<EpochObserv>();
        /// <summary>
        /// Time of the most recent epoch put into GNSSObservs; an epoch pushed out unmatched must
        /// be later than this to be output.
        /// </summary>
        private GPStime lastComTime = new GPStime();

        public bool matchTrimbleEpoch = false;//匹配天宝历元。仅将相交历元输出

        /// <summary>
        /// 解析类初始化
        /// </summary>
        public void Initialize()
        {
            // Clearing the merge buffer and lastComTime with the lists stops epochs of an earlier
            // stream from pairing with new ones.
            GNSSDataTemBuff.Clear();
            lastComTime = new GPStime();
            _bIs_1004Finished = false;
            _bIs_GPSNavFinished = false;
            _bIs_GLONavFinished = false;
            _bIs_BDSNavFinished = false;
            _bIs_GALNavFinished = false;
            _bIs_1005Finished = false;
            _bIs_ION_Finished = false;
            PosXYZlist.Clear();
            IONs.Clear();
            GNSSObservs.Clear();
            GPSNavs.Clear();
            GLONavs.Clear();
            BeidouNavs.Clear();
            GALNavs.Clear();
            // Both instances are built the same way, so these two values are what sets them apart;
            // until Initialize runs they share the same staidfiler.
            trimbleDecoder.staidfiler = 0;
            beidouDecoder.staidfiler = 1;
        }

        /// <summary>
        /// 获取电离层参数
        /// </summary>
        public NFileHeader[] GetIONdatas()
        {
            NFileHeader[] data = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return data;
        }

        /// <summary>
        /// 获取GNSS观测数据
        /// </summary>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            // With matchTrimbleEpoch one epoch comes back per call, oldest first, and only while
            // at least two are queued; with zero or one queued it falls through and returns
            // everything, possibly an empty array.
            if (matchTrimbleEpoch)
            {
                EpochObserv[] datas1 = new EpochObserv[1];
                if (GNSSObservs.Count > 1)
                {
                    datas1[0] = GNSSObservs[0];
                    GNSSObservs.RemoveAt(0);
                    _bIs_1004Finished = false;
                    return datas1;
                }
            }
            EpochObserv[] datas = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return datas;
        }


        /// <summary>
        /// Ignores matchTrimbleEpoch and empties the queue, including the epoch GetGNSSEpochdatas
        /// holds back in that mode.
        /// </summary>
        public EpochObserv[] GetRemainGNSSEpochdatas()
        {
            EpochObserv[] datas = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return datas;
        }

        /// <summary>
        /// 获取GPSNav
        /// </summary>
        public NavData[] GetGPSNdatas()
        {
            NavData[] data = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return data;
        }

        /// <summary>
        /// 获取GLONav
        /// </summary>
        public GLONav[] GetGLONdatas()
        {
            GLONav[] data = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return data;
        }

        /// <summary>
        /// 获取CMPNav
        /// </summary>
        public CMPNav[] GetCMPNdatas()
        {
            CMPNav[] data = BeidouNavs.ToArray();
            BeidouNavs.Clear();
            _bIs_BDSNavFinished = false;
            return data;
        }

        /// <summary>
        /// 获取GALNav
        /// </summary>
        public GALNav[] GetGALNdatas()
        {
            // Same copy-then-clear pattern as the other getters, for the GALNav records filled
            // from both instances.
            GALNav[] data = GALNavs.ToArray();
            GALNavs.Clear();
            _bIs_GALNavFinished = false;
            return data;
        }

        /// <summary>
        /// 获取台站坐标
        /// </summary>
        public List<double[]> GetStationPosList()
        {
            // The copy keeps the caller's list intact when PosXYZlist is cleared; the coordinate
            // arrays themselves are shared.
            List<double[]> data = new List<double[]>(this.PosXYZlist);
            PosXYZlist.Clear();
            _bIs_1005Finished = false;
            return data;
        }

        /// <summary>
        /// 合并多功能板卡解析出的三频和双频数据
        /// </summary>
        private CmpOneObserv CombineBDSB3Data(CmpOneObserv triObs, CmpOneObserv uniobs)
        {
            // Satellites of triObs with a matching Prn in uniobs receive P5, L5 and S5 derived
            // from uniobs, and the rest are kept unchanged; the entries of triObs's array are
            // written to directly, and the result keeps triObs's time.
            CmpOneObserv lastObs = new CmpOneObserv();
            List<CmpObsev> cmpobslist = new List<CmpObsev>();
            for (int i = 0; i < triObs.CmpObsevN.Length; i++)
            {
                int j = 0;
                for (; j < uniobs.CmpObsevN.Length; j++)
                {
                    if (triObs.CmpObsevN[i].Prn == uniobs.CmpObsevN[j].Prn)
                    {
                        // Carries uniobs's P5 minus P2 onto triObs's P2; e.g. triObs P2
                        // 20000000.0, uniobs P2 20000001.0 and P5 20000003.5 yield 20000002.5.
                        triObs.CmpObsevN[i].P5 = triObs.CmpObsevN[i].P2 + uniobs.CmpObsevN[j].P5 - uniobs.CmpObsevN[j].P2;
                        // Difference of the two sources' scaled-L2-minus-P2 values, subtracted
                        // when L5 is formed below.
                        double ion_f2Exf5 = (0.2483493695843067 * triObs.CmpObsevN[i].L2 - triObs.CmpObsevN[i].P2)
                            - (0.2483493695843067 * uniobs.CmpObsevN[j].L2 - uniobs.CmpObsevN[j].P2);
                        // Chosen so that L5 times its factor equals triObs's scaled L2 plus
                        // uniobs's scaled L5 minus scaled L2, minus ion_f2Exf5.
                        triObs.CmpObsevN[i].L5 = ((triObs.CmpObsevN[i].L2 * 0.2483493695843067 + uniobs.CmpObsevN[j].L5 * 0.2363324646044209 -
                            uniobs.CmpObsevN[j].L2 * 0.2483493695843067 - ion_f2Exf5) / 0.2363324646044209);
                        triObs.CmpObsevN[i].S5 = uniobs.CmpObsevN[j].S5;
                        cmpobslist.Add(triObs.CmpObsevN[i]);
                        break;
                    }
                }
                // The inner loop ran to the end without a Prn match, so this satellite goes into
                // the result as it was.
                if (j == uniobs.CmpObsevN.Length) cmpobslist.Add(triObs.CmpObsevN[i]);
            }
            lastObs.CmpObsevN = cmpobslist.ToArray();
            lastObs.Gpstime = triObs.Gpstime;
            lastObs.obsnum = lastObs.CmpObsevN.Length;
            return lastObs;
        }

        /// <summary>
        /// 解码流字节数组
        /// </summary>
        /// <param name="redata">足够大的字节数组</param>
        /// <param name="stidx">起始索引</param>
        /// <param name="recount">接收的数据总数</param>
        public void ParseByteArray(byte[] redata, int stidx, int recount)
        {
            // Both instances get the same bytes; each kind of result is taken from an instance
            // only when its flag is up.
            beidouDecoder.ParseByteArray(redata, stidx, recount);
            if (beidouDecoder._bIs_GPSNavFinished)
            {
                NavData[] dats = beidouDecoder.GetGPSNdatas();
                GPSNavs.AddRange(dats);
                _bIs_GPSNavFinished = true;
            }
            if (beidouDecoder._bIs_GLONavFinished)
            {
                // This instance's GLONav records are fetched and discarded, so GLONavs is filled
                // only from trimbleDecoder.
                beidouDecoder.GetGLONdatas();
            }
            if (beidouDecoder._bIs_BDSNavFinished)
            {
                CMPNav[] dats = beidouDecoder.GetCMPNdatas();
                BeidouNavs.AddRange(dats);
                _bIs_BDSNavFinished = true;
            }
            if (beidouDecoder._bIs_GALNavFinished)
            {
                GALNav[] dats = beidouDecoder.GetGALNdatas();
                GALNavs.AddRange(dats);
                _bIs_GALNavFinished = true;
            }
            if (beidouDecoder._bIs_1004Finished)
            {
                EpochObserv[] tem_tmp = beidouDecoder.GetGNSSEpochdatas();
                for (int j = 0; j < tem_tmp.Length; j++)
                {
                    GPStime ga_time = tem_tmp[j].EpochTime;
                    bool bIsFind = false;
                    for (int i = 0; i < GNSSDataTemBuff.Count; i++)
                    {
                        // A buffered epoch with this time exists, so beidouDecoder's Cmp is stored
                        // as BackupCmp while Cmp stays as buffered.
                        if (GNSSDataTemBuff[i].EpochTime.Equals(ga_time))
                        {
                            GNSSDataTemBuff[i].BackupCmp = tem_tmp[j].Cmp;
                            if (!matchTrimbleEpoch)
                            {
                                // Outside matchTrimbleEpoch the pair is complete: the epoch is
                                // output if it has any observations, then it and all older
                                // buffered entries are removed, the older ones without output.
                                // E.g. with [t1, t2] and a match at t2, i = 1 removes both.
                                if (GNSSDataTemBuff[i].Gps.obsnum + GNSSDataTemBuff[i].Glo.obsnum + GNSSDataTemBuff[i].Cmp.obsnum > 0)
                                {
                                    lastComTime = GNSSDataTemBuff[i].EpochTime;
                                    GNSSObservs.Add(GNSSDataTemBuff[i]);
                                    _bIs_1004Finished = true;
                                }
                                GNSSDataTemBuff.RemoveRange(0, i + 1);
                            }
                            bIsFind = true;
                            break;
                        }
                    }
                    // In matchTrimbleEpoch mode an unmatched epoch from beidouDecoder is dropped
                    // rather than buffered.
                    if (!bIsFind && !matchTrimbleEpoch)
                    {
                        EpochObserv t = new EpochObserv();
                        t.EpochTime = ga_time.Clone();
                        t.Gps = tem_tmp[j].Gps;
                        t.Glo = tem_tmp[j].Glo;
                        t.Cmp = tem_tmp[j].Cmp;
                        GNSSDataTemBuff.Add(t);
                        // At three waiting entries the oldest is taken out; it is output only if
                        // later than lastComTime and holding an observation. E.g. t1, t2, t3
                        // unmatched: t1 goes out at t3, leaving [t2, t3].
                        if (GNSSDataTemBuff.Count >= 3)
                        {
                            if (GNSSDataTemBuff[0].EpochTime - lastComTime > 0 && GNSSDataTemBuff[0].Gps.obsnum + GNSSDataTemBuff[0].Glo.obsnum + GNSSDataTemBuff[0].Cmp.obsnum > 0)
                            {
                                lastComTime = GNSSDataTemBuff[0].EpochTime;
                                GNSSObservs.Add(GNSSDataTemBuff[0]);
                                _bIs_1004Finished = true;
                            }
                            GNSSDataTemBuff.RemoveAt(0);
                        }
                    }
                }
            }
            if (beidouDecoder._bIs_1005Finished)
            {
                List<double[]> dats = beidouDecoder.GetStationPosList();
                this.PosXYZlist.AddRange(dats);
                _bIs_1005Finished = true;
            }

            // trimbleDecoder is parsed after beidouDecoder's epochs are buffered, so it can match
            // them within the same call.
            trimbleDecoder.ParseByteArray(redata, stidx, recount);
            if (trimbleDecoder._bIs_GPSNavFinished)
            {
                NavData[] dats = trimbleDecoder.GetGPSNdatas();
                GPSNavs.AddRange(dats);
                _bIs_GPSNavFinished = true;
            }
            if (trimbleDecoder._bIs_GLONavFinished)
            {
                GLONav[] dats = trimbleDecoder.GetGLONdatas();
                GLONavs.AddRange(dats);
                _bIs_GLONavFinished = true;
            }
            if (trimbleDecoder._bIs_BDSNavFinished)
            {
                CMPNav[] dats = trimbleDecoder.GetCMPNdatas();
                BeidouNavs.AddRange(dats);
                _bIs_BDSNavFinished = true;
            }
            if (trimbleDecoder._bIs_GALNavFinished)
            {
                GALNav[] dats = trimbleDecoder.GetGALNdatas();
                GALNavs.AddRange(dats);
                _bIs_GALNavFinished = true;
            }
            if (trimbleDecoder._bIs_1004Finished)
            {
                EpochObserv[] tem_tmp = trimbleDecoder.GetGNSSEpochdatas();
                for (int j = 0; j < tem_tmp.Length; j++)
                {
                    GPStime ga_time = tem_tmp[j].EpochTime;
                    bool bIsFind = false;
                    for (int i = 0; i < GNSSDataTemBuff.Count; i++)
                    {
                        if (GNSSDataTemBuff[i].EpochTime.Equals(ga_time))
                        {
                            // trimbleDecoder's data replaces Gps, Glo and Cmp, and the previous
                            // Cmp is kept as BackupCmp; the epoch is then output and older entries
                            // removed in either mode, without a lastComTime check.
                            GNSSDataTemBuff[i].Gps = tem_tmp[j].Gps;
                            GNSSDataTemBuff[i].Glo = tem_tmp[j].Glo;
                            GNSSDataTemBuff[i].BackupCmp = GNSSDataTemBuff[i].Cmp;
                            GNSSDataTemBuff[i].Cmp = tem_tmp[j].Cmp;
                            if (GNSSDataTemBuff[i].Gps.obsnum + GNSSDataTemBuff[i].Glo.obsnum + GNSSDataTemBuff[i].Cmp.obsnum > 0)
                            {
                                lastComTime = GNSSDataTemBuff[i].EpochTime;
                                GNSSObservs.Add(GNSSDataTemBuff[i]);
                                _bIs_1004Finished = true;
                            }
                            GNSSDataTemBuff.RemoveRange(0, i + 1);
                            bIsFind = true;
                            break;
                        }
                    }
                    if (!bIsFind)
                    {
                        EpochObserv t = new EpochObserv();
                        t.EpochTime = ga_time.Clone();
                        t.Gps = tem_tmp[j].Gps;
                        t.Glo = tem_tmp[j].Glo;
                        t.Cmp = tem_tmp[j].Cmp;
                        GNSSDataTemBuff.Add(t);
                        if (GNSSDataTemBuff.Count >= 3)
                        {
                            if (GNSSDataTemBuff[0].EpochTime - lastComTime > 0 && GNSSDataTemBuff[0].Gps.obsnum + GNSSDataTemBuff[0].Glo.obsnum + GNSSDataTemBuff[0].Cmp.obsnum > 0)
                            {
                                lastComTime = GNSSDataTemBuff[0].EpochTime;
                                GNSSObservs.Add(GNSSDataTemBuff[0]);
                                // Under matchTrimbleEpoch the flag rises only when two epochs are
                                // queued, the same threshold at which GetGNSSEpochdatas releases
                                // one.
                                if (matchTrimbleEpoch)
                                {
                                    if (GNSSObservs.Count > 1)
                                    {
                                        _bIs_1004Finished = true;
                                    }
                                }
                                else
                                {
                                    _bIs_1004Finished = true;
                                }
                            }
                            GNSSDataTemBuff.RemoveAt(0);
                        }
                    }
                }
            }
            if (trimbleDecoder._bIs_1005Finished)
            {
                List<double[]> dats = trimbleDecoder.GetStationPosList();
                this.PosXYZlist.AddRange(dats);
                _bIs_1005Finished = true;
            }
        }
    }
}
