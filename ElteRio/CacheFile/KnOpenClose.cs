/*
 * Keeps each instrument's trading sessions as second offsets from midnight and turns a quote time
 * into a bar index or a bar count. SetOpenClose parses the session text, moves evening sessions to
 * negative offsets, records the current daylight-saving state and cuts hour buckets. The two
 * calculators read sessions through getOpenCloseTime, which moves them an hour when a quote time's
 * daylight-saving state differs from the recorded one. All state is static and keyed by
 * instrument, so SetOpenClose must run for an instrument before the calculators return anything
 * but zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorriVik;

namespace ElteRio.CacheFile
{
    /// <summary>
    /// One trading session in seconds from midnight of the trading day; first is negative when the
    /// session begins the previous evening, so 21:00 is stored as -10800.
    /// </summary>
    public class TSection
    {
        public long first;
        public long end;
    };

    public class OpenCloseInfo
    {
        public bool m_isSupportNight = false;
        /// <summary>
        /// Holds what isDayLightSavingTime returned when the sessions were set, 0, 1 or -1;
        /// getOpenCloseTime compares it with the state at query time.
        /// </summary>
        public int m_isOpenCloseTimeDst = 1;
        public string m_exchangeID = string.Empty;
        public List<TSection> m_section = new List<TSection>();
    }

    public static class KnOpenClose
    {
        /// <summary>
        /// Keyed by instrument ID alone, so setting the same ID again replaces its sessions
        /// whatever the exchange.
        /// </summary>
        private static Dictionary<string, OpenCloseInfo> openCloseSections = new Dictionary<string, OpenCloseInfo>();
        //记录每个小时的时间段
        private static List<TSection> m_beginEndTimeOfHour = new List<TSection>();

        //美洲时区
        private static List<string> m_exchangeInAmericanZone = new List<string> { "NYMEX", "CBOT", "CME", "ICUS", "COMEX", "ICE-IPE", "ICE-NYBOT" };
        //欧洲时区
        private static List<string> m_exchangeInEuropeamZone = new List<string> { "EUREX", "LME", "NYSE-Liffe"};

        public static void SetOpenClose(string instrumentID, string exchangeID, string openCloseTime)
        {
            OpenCloseInfo openClose = null;

            // An existing entry is reused with its sections cleared and flags reset, so the parse
            // below starts from defaults instead of appending.
            if (openCloseSections.ContainsKey(instrumentID))
            {
                openClose = openCloseSections[instrumentID];
                openCloseSections[instrumentID].m_section.Clear();

                openCloseSections[instrumentID].m_isSupportNight = false;
                openCloseSections[instrumentID].m_isOpenCloseTimeDst = 1;
                openCloseSections[instrumentID].m_exchangeID = exchangeID;
            }
            else
            {
                openClose = new OpenCloseInfo();
                openClose.m_exchangeID = exchangeID;

                openCloseSections.Add(instrumentID, openClose);
            }

            // Every kind of whitespace is stripped because the parser below reads fixed character
            // positions.
            openCloseTime = openCloseTime.Replace("\r", "");
            openCloseTime = openCloseTime.Replace("\t", "");
            openCloseTime = openCloseTime.Replace("\n", "");
            openCloseTime = openCloseTime.Replace(" ", "");
            openCloseTime = openCloseTime.Trim();

            long evenTime = 86400;

            int i = 0;
            // Each session takes 11 characters, with hours at offsets 0 and 6 and minutes at 3 and
            // 9; the characters at 2 and 5 and one separator after each group are not checked,
            // hence the step of 12.
            for (; i < openCloseTime.Length + 1; i += 12)
            {
                // When fewer than 11 characters remain the group is empty and the loop ends, so a
                // trailing partial group is ignored.
                string strTime = i + 11 <= openCloseTime.Length ? openCloseTime.Substring(i, 11) : string.Empty;
                if (strTime.Length != 11) break;

                int beginHour = 0;
                int beginMinute = 0;
                int endHour = 0;
                int endMinute = 0;
                // A non-numeric field stops parsing; sessions already read are kept and later ones
                // dropped.
                if (!int.TryParse(strTime.Substring(0, 2), out beginHour)) break;
                if (!int.TryParse(strTime.Substring(3, 2), out beginMinute)) break;
                if (!int.TryParse(strTime.Substring(6, 2), out endHour)) break;
                if (!int.TryParse(strTime.Substring(9, 2), out endMinute)) break;

                long first = (long)beginHour * 60 * 60 + (long)beginMinute * 60;
                long end = (long)endHour * 60 * 60 + (long)endMinute * 60;
                // A session ending before it starts crosses midnight: 21:00-02:30 gives first
                // 75600 and end 9000, so first becomes 75600 - 86400 = -10800.
                if (end < first)
                {
                    first -= evenTime;
                }

                TSection section = new TSection();
                section.first = first;
                section.end = end;

                openClose.m_section.Add(section);
            }

            // Walks backwards so a session moved a day back can push the ones before it too; a
            // session whose end passes the next one's start is moved whole. For 21:00-23:00,
            // 09:00-11:30, 13:30-15:00 the parsed pairs (75600, 82800), (32400, 41400), (48600,
            // 54000) become (-10800, -3600), (32400, 41400), (48600, 54000).
            for (int j = openClose.m_section.Count - 2; j >= 0; j--)
            {
                if (openClose.m_section[j].first > openClose.m_section[j].end)
                    openClose.m_section[j].first -= evenTime;

                if (openClose.m_section[j].end > openClose.m_section[j + 1].first)
                {
                    openClose.m_section[j].first -= evenTime;
                    openClose.m_section[j].end -= evenTime;
                }
            }

            // Taken for the current clock when the sessions are set, not for any quote time;
            // getOpenCloseTime later shifts the sessions whenever a quote time's state differs
            // from this one.
            openClose.m_isOpenCloseTimeDst = isDayLightSavingTime(KnTimeHelper.ConvertDateTimeInt(System.DateTime.Now), openClose.m_exchangeID);

            setBeginEndTimeOfHour(instrumentID);

            // Night trading is flagged when the first session starts before midnight, that is, has
            // a negative start after the shifts above.
            openClose.m_isSupportNight = openClose.m_section.Count > 0 && openClose.m_section[0].first < 0;

        }

        /// <summary>
        /// Returns the zero-based bar index of time within the trading day; only 1-minute and
        /// 1-hour units are handled, and every other unit, a non-positive time or missing sessions
        /// give 0, the same value as the first bar.
        /// </summary>
        public static int calculateIndex(string exchangeID, string instrumentID, byte unit, long time)
        {
            //计算需要缓存的位置，在本函数用行情时间即可判断k线索引
            int duration = 60;
            switch (unit)
            {
                case ElteRio.KNDataType.KN_DATA_1_MINUTE_KLINE: duration = 60; break;
                case ElteRio.KNDataType.KN_DATA_1_HOUR_KLINE: duration = 60 * 60; break;
                case ElteRio.KNDataType.KN_DATA_TICK:
                case ElteRio.KNDataType.KN_DATA_5_SECOND_KLINE:
                case ElteRio.KNDataType.KN_DATA_5_MINUTE_KLINE:
                case ElteRio.KNDataType.KN_DATA_15_MINUTE_KLINE:
                case ElteRio.KNDataType.KN_DATA_30_MINUTE_KLINE:
                case ElteRio.KNDataType.KN_DATA_BASEMARKET: return 0;
                default: return 0;
            }

            if (time <= 0) return 0;

            List<TSection> sectionTime = getOpenCloseTime(time, exchangeID, instrumentID);
            if (sectionTime.Count == 0) return 0;

            DateTime dt = KnTimeHelper.StampToDateTime(time.ToString());
            int t = dt.Hour * 60 * 60 + dt.Minute * 60 + dt.Second;

            // A time after the last session's end belongs to the next trading day's evening
            // session, so it moves onto the negative scale: 22:30 gives 81000 - 86400 = -5400.
            if (t > sectionTime.Last().end)
            {
                t -= 86400;
            }

            long index = 0;
            // Sums trading seconds up to t, whole sessions already passed plus the part of the one
            // holding t, so breaks add nothing. With the sections above, 10:00 (36000) gives 7200
            // + 3600 = 10800, index 180 in one-minute bars; -5400 gives 5400, index 90.
            for (int i = 0; i < sectionTime.Count; ++i)
            {
                TSection section = sectionTime[i];
                // Sessions are in time order, so the first one starting after t ends the sum; a
                // time inside a break maps to the end of the previous session.
                if (t < section.first) break;

                if (t < section.end) index += t - section.first; else index += section.end - section.first;
            }

            return (int)(index / duration);

        }

        //获得k线的根数
        public static int calculateUnitCount(string exchangeID, string instrumentID, byte unit, long time)
        {
            // Counts the bars of the whole trading day for 1-minute or 1-hour units, returning 0
            // in the same cases as calculateIndex; the one-hour shift keeps session lengths, so
            // time matters only for whether sessions are found.
            int duration = 60;
            switch (unit)
            {
                case ElteRio.KNDataType.KN_DATA_1_MINUTE_KLINE: duration = 60; break;
                case ElteRio.KNDataType.KN_DATA_1_HOUR_KLINE: duration = 60 * 60; break;
                case ElteRio.KNDataType.KN_DATA_TICK:
                case ElteRio.KNDataType.KN_DATA_5_SECOND_KLINE:
                case ElteRio.KNDataType.KN_DATA_5_MINUTE_KLINE:
                case ElteRio.KNDataType.KN_DATA_15_MINUTE_KLINE:
                case ElteRio.KNDataType.KN_DATA_30_MINUTE_KLINE:
                case ElteRio.KNDataType.KN_DATA_BASEMARKET: return 0;
                default: return 0;
            }

            if (time <= 0) return 0;

            List<TSection> sectionTime = getOpenCloseTime(time, exchangeID, instrumentID);
            if (sectionTime.Count == 0) return 0;

            long length = 0;
            for (int i = 0; i < sectionTime.Count; ++i)
            {
                length += sectionTime[i].end - sectionTime[i].first;
            }

            int count = (int)(length / duration);
            // Rounds up so a partial last bar counts: 5400 seconds in one-hour bars give 2; the
            // sections above total 21600 seconds, 360 one-minute or 6 one-hour bars.
            if (length % duration != 0) count++;
            return count;
        }

        /// <summary>
        /// Cuts the sessions into buckets of one trading hour each, carrying a bucket's overrun
        /// past a session's end into the next session. For 09:00-11:30 and 13:30-15:00
        /// (32400-41400, 48600-54000) it appends 32400-36000, 36000-39600, 39600-50400 and
        /// 50400-54000. Buckets from every instrument collect in the one static list, and nothing
        /// in this class clears it.
        /// </summary>
        private static void setBeginEndTimeOfHour(string instrumentID)
        {
            if (openCloseSections[instrumentID].m_section.Count == 0)
                return;

            long oneHour = 60 * 60;
            long begin = openCloseSections[instrumentID].m_section.First().first;
            long end = begin + oneHour;

            while (end < openCloseSections[instrumentID].m_section.Last().end)
            {
                end = begin + oneHour;
                for (int i = 0; i < openCloseSections[instrumentID].m_section.Count; ++i)
                {
                    TSection section = openCloseSections[instrumentID].m_section[i];

                    if (begin >= section.first && begin < section.end && end > section.end)
                    {
                        // In the last session the bucket is clipped to the day's end; breaking
                        // here also keeps the i + 1 reads below inside the list.
                        if (i == openCloseSections[instrumentID].m_section.Count - 1)
                        {
                            end = openCloseSections[instrumentID].m_section.Last().end;
                            break;
                        }

                        // The overrun past this session's end added onto the next session's start,
                        // e.g. 43200 - 41400 + 48600 = 50400.
                        long other = end - section.end + openCloseSections[instrumentID].m_section[i + 1].first;
                        if (i + 1 < openCloseSections[instrumentID].m_section.Count && (end < openCloseSections[instrumentID].m_section[i + 1].first || (other > openCloseSections[instrumentID].m_section[i + 1].first && other < openCloseSections[instrumentID].m_section[i + 1].end)))
                        {
                            end = other;
                            break;
                        }
                    }
                }

                TSection newSection = new TSection();
                newSection.first = begin;
                newSection.end = end;
                m_beginEndTimeOfHour.Add(newSection);

                begin = end;
            }
        }

        /// <summary>
        /// Returns 0 while daylight saving applies to time and 1 otherwise; exchanges in neither
        /// list always get 1. A conversion failure gives 1 for the American list but -1 for the
        /// European list, which getOpenCloseTime turns into no sessions.
        /// </summary>
        private static int isDayLightSavingTime(long time, string exchangeID)
        {
            if (m_exchangeInAmericanZone.Contains(exchangeID))
            {
                try
                {
                    DateTime dt = KnTimeHelper.StampToDateTime(time.ToString());
                    // American rule: April to October give 0 outright; March and November are
                    // settled against 02:00 on the computed Sunday.
                    if (3 <= dt.Month && dt.Month <= 11)
                    {
                        if (3 == dt.Month)
                        {
                            dt = dt.AddDays(1 - dt.Day);
                            dt = dt.AddHours(2 - dt.Hour);
                            dt = dt.AddMinutes(0 - dt.Minute);
                            dt = dt.AddSeconds(0 - dt.Second);

                            long tTime = KnTimeHelper.ConvertDateTimeInt(dt);
                            // DayOfWeek counts Sunday as 0; if March 1 is a Wednesday (3) the
                            // offset is (7 - 3) % 7 + 7 = 11 days, the 12th.
                            int day = (int)dt.DayOfWeek;
                            // From 02:00 on the first of March, the days to the first Sunday plus
                            // seven land on the second Sunday of March.
                            long otherTime = tTime + ((7 - day) % 7 + 7) * 24 * 60 * 60;

                            return time >= otherTime ? 0 : 1;
                        }
                        else if (11 == dt.Month)
                        {
                            dt = dt.AddDays(1 - dt.Day);
                            dt = dt.AddHours(2 - dt.Hour);
                            dt = dt.AddMinutes(0 - dt.Minute);
                            dt = dt.AddSeconds(0 - dt.Second);
                            long tTime = KnTimeHelper.ConvertDateTimeInt(dt);
                            // If November 1 is itself a Sunday (0) the offset is 0 and the change
                            // falls on that day at 02:00.
                            int day = (int)dt.DayOfWeek;
                            // From 02:00 on the first of November, 7 minus the weekday, modulo 7,
                            // lands on the first Sunday of November.
                            long otherTime = tTime + ((7 - day) % 7) * 24 * 60 * 60;

                            return time < otherTime ? 0 : 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        return 1;
                    }

                }
                catch (Exception)
                {
                    return 1;
                }
            }
            else if (m_exchangeInEuropeamZone.Contains(exchangeID))
            {
                try
                {
                    DateTime dt = KnTimeHelper.StampToDateTime(time.ToString());
                    // European rule: April to September give 0; March and October are settled
                    // against 02:00 on their last Sunday.
                    if (3 <= dt.Month && dt.Month <= 10)
                    {
                        if (3 == dt.Month)
                        {
                            // Both months have 31 days, so this reaches the last day; subtracting
                            // its weekday then steps back to the last Sunday, e.g. a Tuesday 31st
                            // (2) gives the 29th.
                            dt = dt.AddDays(31 - dt.Day);
                            dt = dt.AddHours(2 - dt.Hour);
                            dt = dt.AddMinutes(0 - dt.Minute);
                            dt = dt.AddSeconds(0 - dt.Second);
                            long tTime = KnTimeHelper.ConvertDateTimeInt(dt);
                            int day = (int)dt.DayOfWeek;
                            long otherTime = tTime - day * 24 * 60 * 60;

                            return time >= otherTime ? 0 : 1;
                        }
                        else if (10 == dt.Month)
                        {
                            dt = dt.AddDays(31 - dt.Day);
                            dt = dt.AddHours(2 - dt.Hour);
                            dt = dt.AddMinutes(0 - dt.Minute);
                            dt = dt.AddSeconds(0 - dt.Second);
                            long tTime = KnTimeHelper.ConvertDateTimeInt(dt);
                            int day = (int)dt.DayOfWeek;
                            long otherTime = tTime - day * 24 * 60 * 60;

                            // Inclusive, so the 02:00 instant itself still gives 0 and 1 starts
                            // after it.
                            return time <= otherTime ? 0 : 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        return 1;
                    }

                }
                catch (Exception)
                {
                    return -1;
                }
            }

            return 1;

        }

        //根据交易所时区，DST和时间判断合约的交易时间属于冬令时还是夏令时
        private static List<TSection> getOpenCloseTime(long time, string exchangeID, string instrumentID)
        {
            // Returns the sessions moved to match time: +3600 when time is in standard time but
            // the sessions were set under daylight saving, -3600 the other way round, unchanged
            // when the states match.
            int isDT = isDayLightSavingTime(time, exchangeID);

            if (-1 == isDT) return new List<TSection>();

            OpenCloseInfo openCloseTime = null;
            if (openCloseSections.ContainsKey(instrumentID))
            {
                openCloseTime = openCloseSections[instrumentID];
            }
            else
            {
                return new List<TSection>();
            }

            // The shift applies only when the exchangeID passed here is in one of the two lists;
            // the stored m_exchangeID is not consulted.
            if (1 == isDT && openCloseTime.m_isOpenCloseTimeDst == 0)
            {
                if (m_exchangeInAmericanZone.Contains(exchangeID) || m_exchangeInEuropeamZone.Contains(exchangeID))
                {
                    //推前一个小时
                    List<TSection> result = new List<TSection>();
                    for (int i = 0; i < openCloseTime.m_section.Count; ++i)
                    {
                        TSection section = new TSection();
                        section.first = 3600 + openCloseTime.m_section[i].first;
                        section.end = 3600 + openCloseTime.m_section[i].end;
                        result.Add(section);
                    }

                    return result;
                }
                else
                    return openCloseTime.m_section;
            }
            else if (0 == isDT && 1 == openCloseTime.m_isOpenCloseTimeDst)
            {
                if (m_exchangeInAmericanZone.Contains(exchangeID) || m_exchangeInEuropeamZone.Contains(exchangeID))
                {
                    //推后一个小时
                    List<TSection> result = new List<TSection>();
                    for (int i = 0; i < openCloseTime.m_section.Count; ++i)
                    {
                        TSection section = new TSection();
                        section.first = openCloseTime.m_section[i].first - 3600;
                        section.end = openCloseTime.m_section[i].end - 3600;
                        result.Add(section);
                    }

                    return result;
                }
                else
                    return openCloseTime.m_section;
            }
            else if (0 == isDT && 0 == openCloseTime.m_isOpenCloseTimeDst)
            {
                // Matching states return the stored list itself rather than a copy, so callers
                // must only read it.
                return openCloseTime.m_section;
            }
            else if (1 == isDT && 1 == openCloseTime.m_isOpenCloseTimeDst)
            {
                return openCloseTime.m_section;
            }
            else
            {
                // Reached when the stored state is -1, left by a failed European conversion in
                // SetOpenClose; that instrument gets no sessions until it is set again.
                return new List<TSection>();
            }
        }
        
    }
}
