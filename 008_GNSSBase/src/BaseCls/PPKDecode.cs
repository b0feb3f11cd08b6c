/*
 * Reads a binary PPK log frame by frame, checks each frame's length and checksum, and turns point
 * records into OneKinematic entries that are appended to the caller's list. The public decoding
 * overloads check their arguments and use the static protocol selector to hand off to
 * decodeCHCPPK, which runs the read loop. One point is built across several frames: a start frame
 * creates it, antenna-height frames change it, and an end frame completes and stores it. Frames
 * must arrive in that order to give output. Bytes that do not begin a frame are skipped by sliding
 * a three-byte window until the next header.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GNSSBase.Position;
using System.Text;

namespace GNSSBase.BaseCls {
    public class PPKDecode {

        #region CHC预留

        /// <summary>
        /// Status codes carried in payload byte 4 of each frame. The switch in decodeCHCPPK acts
        /// only on START_POINT_COLLECT, END_POINT_COLLECT and SETANTHEIGHT_COLLECT, and frames with
        /// any other status are checked and then dropped.
        /// </summary>
        private enum GARVIVEX_PPK_COLLECTSTATUS {
            UNKNOWN_COLLECT_STATUS = 0,//未知
            START_COLLECT = 1,//开始采集原始数据
            START_INIT_COLLECT = 2,//开始初始化
            END_INIT_COLLECT = 3,//初始化完成
            START_LINE_COLLECT = 4,//线采标志开始
            END_LINE_COLLECT = 5,//线采标志结束
            START_POINT_COLLECT = 6,//点采标志开始 
            END_POINT_COLLECT = 7,//点采标志结束
            ADD_POINT_FLAG = 8,//点采标志
            PAUSE_COLLECT = 9,//采集暂停
            PAUSE_END_COLLECT = 10,//暂停采集恢复
            SETMASK_COLLECT = 11,//设置遮罩角
            SETANTHEIGHT_COLLECT = 12,//设置天线高标记
        };
        private enum PPKProtocol {
            PPK_GARVIVEX = 0,
        };
        /// <summary>
        /// Its default value is PPK_GARVIVEX, which selects decodeCHCPPK.
        /// </summary>
        private static PPKProtocol ppkprotl;
        /// <summary>
        /// Compared with the name decoded from a start frame; a match changes how the end frame's
        /// trailing bytes are parsed and keeps the end frame's coordinates.
        /// </summary>
        private const string mapcloud_appname = "MapCloud";
        private const string digiterra_appname = "DigiTerra";
        #endregion
        /// <summary>
        /// Same as the three-argument overload, but the observation type is thrown away.
        /// </summary>
        public static bool decoding(BinaryReader breader, ref List<OneKinematic> listinfo) {
            int observationType = 0;
            return decoding(breader, ref listinfo, ref observationType);
        }

        /// <summary>
        /// 解码函数
        /// </summary>
        public static bool decoding(BinaryReader breader, ref List<OneKinematic> listinfo,
            ref int observationType) {
            if (listinfo == null || breader == null) {
                return false;
            }
            if (ppkprotl == PPKProtocol.PPK_GARVIVEX) {
                bool bret = decodeCHCPPK(breader, ref listinfo);
                // Count also includes entries the list held before this call, so a non-empty input
                // list also yields 1.
                if (listinfo.Count > 0) {
                    observationType = 1;
                }
                return bret;
            }
            // Any other protocol value returns true without reading the stream.
            return true;
        }

        /// <summary>
        /// Returns true when the stream runs out, whether or not any point was found, and false if
        /// reading or parsing throws. Points appended before an exception stay in the list.
        /// </summary>
        private static bool decodeCHCPPK(BinaryReader breader, ref List<OneKinematic> listppk) {
            if (listppk == null || breader == null) {
                return false;
            }
            bool bret = false;
            // False means the resync loop has already left a valid header in head, so the next
            // pass must not read over it.
            bool bisstart = true;
            bool isutf8 = false;
            UInt32 uchecksum = 0;
            int nWeek;
            int datalength;
            int namelength = 0;
            int markernamelength = 0;

            byte[] bmlength = new byte[1];
            byte[] head = new byte[3];
            // 160 bytes holds the largest accepted frame: 4 header and length bytes plus at most
            // 150 payload bytes. Bytes past the current payload keep values from earlier frames.
            byte[] resdata = new byte[160];
            byte[] check = new byte[2];

            byte collectStatus = 0;//标志
            OneKinematic oneppk = null;

            try {
                while (true) {
                    if (bisstart) {
                        head[0] = 0;
                        head[1] = 0;
                        head[2] = 0;
                        // A short read here is the normal end of the stream.
                        if (breader.Read(head, 0, 3) < 3) {
                            break;
                        }
                    }
                    bisstart = true;
                    if (head[0] == 0x01 && head[1] == 0x0b && head[2] == 0xf4) {
                        bmlength[0] = 0;
                        int nRest = 0;
                        nRest = breader.Read(bmlength, 0, 1);
                        // Payloads outside 37..150 bytes are dropped. The fixed part (status,
                        // week, seconds and three doubles) ends at index 40. Consumed bytes are
                        // not scanned again, so the next pass reads a fresh header.
                        datalength = bmlength[0];
                        if (nRest < 1) {
                            continue;
                        } else if (datalength > 150) {
                            continue;
                        } else if (datalength < 37) {
                            continue;
                        }
                        resdata[0] = head[0];
                        resdata[1] = head[1];
                        resdata[2] = head[2];
                        resdata[3] = bmlength[0];
                        if (breader.Read(resdata, 4, datalength) < datalength) {
                            continue;
                        }

                        if (breader.Read(check, 0, 2) < 2) {
                            continue;
                        }
                        // The checksum is the sum of the header, length and payload bytes, stored
                        // low byte first; e.g. a sum of 1000 must arrive as 232 then 3. The
                        // largest possible sum, 154 × 255 = 39270, fits in two bytes.
                        uchecksum = 0;
                        for (int nIndex = 0; nIndex < datalength + 4; nIndex++) {
                            uchecksum += resdata[nIndex];
                        }
                        if (check[0] != (byte)(uchecksum % 256)) {
                            continue;
                        }
                        if (check[1] != (byte)(uchecksum / 256)) {
                            continue;
                        }

                        // Payload byte 4 is the status, followed by the GPS week, seconds of week,
                        // latitude (degrees, as used below) and height.
                        collectStatus = resdata[4];
                        nWeek = BitConverter.ToInt32(resdata, 5);
                        //历元GPS时间
                        double dmsofweek = BitConverter.ToDouble(resdata, 9);
                        double user_lat = BitConverter.ToDouble(resdata, 17);
                        //经度
                        double user_lon = BitConverter.ToDouble(resdata, 25);
                        //大地高
                        double user_height = BitConverter.ToDouble(resdata, 33);

                        switch (collectStatus) {
                            case (byte)GARVIVEX_PPK_COLLECTSTATUS.START_POINT_COLLECT: {
                                    // A start frame replaces any unfinished point, and that point
                                    // is lost.
                                    oneppk = new OneKinematic();
                                    namelength = 0;
                                    markernamelength = 0;
                                    isutf8 = false;
                                    namelength = resdata[41];
                                    // After the fixed part come a name-length byte, the name, and
                                    // a marker number filling the rest. E.g. datalength 50 and
                                    // namelength 5 leave 50 - 5 - 38 = 7 bytes starting at index
                                    // 47 and ending at the last payload byte, index 53.
                                    markernamelength = datalength - namelength - 1 - 36 - 1;
                                    oneppk.markername = Encoding.Default.GetString(resdata, 42, namelength).Replace("\0", "");
                                    if (markernamelength > 0) {
                                        int nPointStart = 0;
                                        // A leading UTF-8 byte-order mark switches the marker
                                        // number to UTF-8 decoding and is not included in the
                                        // text.
                                        if (markernamelength >= 3 && resdata[namelength + 42] == 0xEF && resdata[namelength + 43] == 0xBB && resdata[namelength + 44] == 0xBF) {
                                            isutf8 = true;
                                            nPointStart = 3;
                                            markernamelength -= nPointStart;
                                        }
                                        // A marker number of one byte or less is left unset.
                                        if (markernamelength > 1) {
                                            if (isutf8)
                                                oneppk.markerNumber = Encoding.UTF8.GetString(resdata, namelength + 42 + nPointStart, markernamelength).Replace("\0", "");
                                            else
                                                oneppk.markerNumber = Encoding.Default.GetString(resdata, namelength + 42 + nPointStart, markernamelength).Replace("\0", "");
                                        }
                                    }
                                    // Both times take the start epoch; the end frame later
                                    // overwrites endtime.
                                    oneppk.starttime.Week = nWeek;
                                    oneppk.starttime.Second = dmsofweek;
                                    oneppk.endtime.Week = nWeek;
                                    oneppk.endtime.Second = dmsofweek;
                                    // Latitude and longitude are turned from degrees to radians
                                    // before conversion, so X/Y/Z always hold the start position
                                    // in Cartesian form.
                                    GeoPosition geocoord = new GeoPosition(user_lat * (Math.PI / 180.0), user_lon * (Math.PI / 180.0), user_height);
                                    SpatialPosition xyzcoord = geocoord.ConvertToSpatialPosition();
                                    oneppk.X = xyzcoord.x;
                                    oneppk.Y = xyzcoord.y;
                                    oneppk.Z = xyzcoord.z;
                                }
                                break;
                            case (byte)GARVIVEX_PPK_COLLECTSTATUS.END_POINT_COLLECT: {
                                    // continue moves on to the next frame, so an end frame with no
                                    // open point is ignored.
                                    if (oneppk == null) {
                                        continue;
                                    }
                                    // coord stays zero unless the point's name matches one of the
                                    // two app names.
                                    oneppk.coord[0] = 0;
                                    oneppk.coord[1] = 0;
                                    oneppk.coord[2] = 0;
                                    oneppk.nEpoch = BitConverter.ToInt32(resdata, 41);
                                    if (oneppk.markername == mapcloud_appname) {
                                        namelength = 0;
                                        markernamelength = 0;
                                        // In this layout a 4-byte epoch count at 41 moves the name
                                        // length to index 45, so the marker number length is
                                        // datalength - namelength - 42.
                                        namelength = resdata[45];
                                        markernamelength = datalength - namelength - 1 - 36 - 1 - 4;
                                        oneppk.markername = Encoding.UTF8.GetString(resdata, 46, namelength).Replace("\0", "");
                                        if (markernamelength > 1) {
                                            oneppk.markerNumber = Encoding.UTF8.GetString(resdata, namelength + 46, markernamelength).Replace("\0", "");
                                        }
                                        oneppk.coord[0] = user_lat;
                                        oneppk.coord[1] = user_lon;
                                        oneppk.coord[2] = user_height;
                                    } else if (oneppk.markername == digiterra_appname) {
                                        oneppk.coord[0] = user_lat;
                                        oneppk.coord[1] = user_lon;
                                        oneppk.coord[2] = user_height;
                                    }
                                    oneppk.endtime.Week = nWeek;
                                    oneppk.endtime.Second = dmsofweek;
                                    // Clearing oneppk means later end or antenna-height frames are
                                    // ignored until a new start frame arrives.
                                    listppk.Add(oneppk);
                                    oneppk = null;
                                } break;
                            case (byte)GARVIVEX_PPK_COLLECTSTATUS.SETANTHEIGHT_COLLECT: {
                                    if (oneppk == null) {
                                        continue;
                                    }
                                    // The three floats take payload indices 42..53, so they need a
                                    // payload of at least 50 bytes to come from this frame.
                                    oneppk.deltaH = BitConverter.ToSingle(resdata, 42);//对应天线高,只区分开始和结束天线高
                                    oneppk.deltaE = BitConverter.ToSingle(resdata, 46);
                                    oneppk.deltaN = BitConverter.ToSingle(resdata, 50);
                                }
                                break;
                            default:
                                break;
                        }

                    } else {
                        bret = false;
                        // Shifts the window one byte at a time until it holds the 0x01 0x0b 0xf4
                        // header.
                        while (head[0] != 0x01 || head[1] != 0x0b || head[2] != 0xf4) {
                            head[0] = head[1];
                            head[1] = head[2];
                            // The stream ending during resync sets bret so the outer loop also
                            // stops.
                            if (breader.Read(head, 2, 1) < 1) {
                                bret = true;
                                break;
                            }
                        }
                        if (bret) {
                            break;
                        }
                        // The header found is kept for the next pass instead of reading three new
                        // bytes.
                        bisstart = false;
                    }
                }
            }
            catch (Exception ) {
                // Any exception ends decoding with false; points already added stay in the list.
                return false;
            }

            return true;
        }
    }
}
