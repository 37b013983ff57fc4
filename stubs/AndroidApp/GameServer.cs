// Stand-in for the game server: one player's state for the run, answering the routes the game posts through the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AndroidApp
{
    public class GameServer
    {
        private const int PAGE_SIZE = 10;
        private const int STAGES_PER_LIST = 5;

        /// <summary>A red packet that counts down, can be claimed a number of times a day, and counts down again.</summary>
        private class RedPacket
        {
            public int id;
            public int duration;
            public int gold;
            public int times;
            public int timesLeft;
            public DateTime readyAt;
        }

        private readonly JObject conf;
        private readonly string bundleRoot;
        private readonly Func<DateTime> clock;
        private readonly int exchangeRate;
        private readonly List<JObject> goldLog = new List<JObject>();
        private readonly List<JObject> payLog;
        private readonly RedPacket[] redPackets;
        private readonly RedPacket insertPacket;

        private DateTime today;
        private int stage;
        private long totalGold;
        private long usedGold;
        private int totalCoupon;
        private int helpCount;
        private int adCount;
        private int pendingGold = -1;
        private int todayPoolGold;
        private int yesterdayPoolGold;
        private int poolGoldMax;
        private int scaleCount;
        private int signDays;
        private int signAdsToday;
        private DateTime lastSignDay;

        public GameServer(JObject player, string bundleRoot, Func<DateTime> clock)
        {
            this.conf = player;
            this.bundleRoot = bundleRoot;
            this.clock = clock;
            exchangeRate = (int)conf["exchange_rate"];
            stage = (int)conf["stage"];
            totalCoupon = (int)conf["coupons"];
            helpCount = (int)conf["help_count"];
            signDays = (int)conf["sign_days"];
            redPackets = conf["red_packets"].Select(ToRedPacket).ToArray();
            insertPacket = ToRedPacket(conf["insert_red_packet"]);
            StartDay();
            todayPoolGold = (int)conf["today_pool_gold"];
            yesterdayPoolGold = (int)conf["yesterday_pool_gold"];
            if ((int)conf["gold"] > 0)
            {
                AddGold((int)conf["gold"], "新手奖励");
            }
            payLog = conf["withdrawals"].OrderBy(w => (int)w["days_ago"]).Select(w => new JObject
            {
                ["time"] = UnixTime(clock().AddDays(-(int)w["days_ago"])),
                ["name"] = "微信提现",
                ["count"] = (long)((float)w["amount"] * exchangeRate),
                ["amount"] = w["amount"],
                ["desc"] = w["desc"],
                ["status"] = w["status"]
            }).ToList();
        }

        public JObject Handle(string route, JObject paramsData)
        {
            JObject req = paramsData ?? new JObject();
            if (clock().Date != today)
            {
                yesterdayPoolGold = clock().Date == today.AddDays(1) ? todayPoolGold : 0;
                todayPoolGold = 0;
                StartDay();
            }
            switch (route)
            {
                case "client/conf":
                    return Ok(GameConf(req));
                case "game/info":
                    return Ok(GameInfo());
                case "game/stage/list":
                    return Ok(StageList((int)req["start_stage"]));
                case "game/stage/success":
                    return StageSuccess((int)req["id"], (int)req["stage"]);
                case "game/stage/base/reward":
                    return StageBaseReward((int)req["mode"]);
                case "game/item/use":
                    return ItemUse();
                case "game/item/add":
                    return ItemAdd((int)req["mode"]);
                case "game/item/info":
                    return Ok((int)req["mode"] == 0
                        ? new JObject { ["count"] = 1, ["price"] = (int)conf["help_price"] }
                        : new JObject { ["count"] = (int)conf["reward_help"], ["price"] = 0 });
                case "game/sign/info":
                    return Ok(SignInfo());
                case "game/sign/save":
                    return SignSave((int)req["day"]);
                case "game/redpacket/receive":
                    return RedPacketReceive((int)req["id"]);
                case "game/redpacket/insertscreen":
                    return InsertRedPacketReceive((int)req["id"]);
                case "game/poolgold/info":
                    return Ok(PoolGoldInfo());
                case "game/poolgold/receive":
                    return PoolGoldReceive();
                case "game/poolgold/scale":
                    return PoolGoldScale();
                case "pay/info":
                    return Ok(PayInfo());
                case "pay/history":
                    return Ok(Page(payLog, (int)req["page"]));
                case "game/gold/history":
                    return Ok(Page(goldLog, (int)req["page"]));
                default:
                    return Fail("未知的请求：" + route);
            }
        }

        private RedPacket ToRedPacket(JToken j)
        {
            return new RedPacket { id = (int)j["id"], duration = (int)j["duration"], gold = (int)j["gold"], times = (int)j["times"], readyAt = clock().AddSeconds((int)j["left_seconds"]) };
        }

        private void StartDay()
        {
            today = clock().Date;
            adCount = (int)conf["ad_count"];
            poolGoldMax = (int)conf["pool_limit"];
            scaleCount = (int)conf["scale_count"];
            signAdsToday = 0;
            if (signDays == 7)
            {
                signDays = 0;
            }
            foreach (RedPacket p in redPackets.Append(insertPacket))
            {
                p.timesLeft = p.times;
            }
        }

        private static JObject Ok(JToken data)
        {
            return new JObject { ["code"] = 0, ["msg"] = "", ["data"] = data };
        }

        private static JObject Fail(string msg)
        {
            return new JObject { ["code"] = 1, ["msg"] = msg, ["data"] = null };
        }

        private static long UnixTime(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeSeconds();
        }

        private long Balance()
        {
            return totalGold - usedGold;
        }

        /// <summary>Adds (or, when negative, spends) gold and writes the change to the gold history.</summary>
        private void AddGold(int count, string name)
        {
            if (count > 0)
            {
                totalGold += count;
            }
            else
            {
                usedGold -= count;
            }
            goldLog.Insert(0, new JObject
            {
                ["time"] = UnixTime(clock()),
                ["name"] = name,
                ["count"] = count,
                ["amount"] = (float)count / exchangeRate,
                ["desc"] = "",
                ["status"] = 0
            });
        }

        /// <summary>Pays gold, and puts a further share of it in today's pool, up to the pool's limit.</summary>
        private JObject Reward(int gold, string name)
        {
            int poolGold = Math.Max(0, Math.Min((int)(gold * (float)conf["pool_rate"]), poolGoldMax - todayPoolGold));
            if (gold > 0)
            {
                AddGold(gold, name);
            }
            todayPoolGold += poolGold;
            return new JObject { ["gold"] = gold, ["pool_gold"] = poolGold, ["pre_reward"] = 0, ["incr_rate"] = 0 };
        }

        private long LeftSeconds(RedPacket p)
        {
            return p.timesLeft == 0 ? -1 : Math.Max(0, (long)Math.Ceiling((p.readyAt - clock()).TotalSeconds));
        }

        private string ClaimRefusal(RedPacket p)
        {
            if (p == null || p.timesLeft == 0)
            {
                return "今日红包已领完";
            }
            if (clock() < p.readyAt)
            {
                return "红包还在倒计时，请稍后再来";
            }
            p.timesLeft--;
            p.readyAt = clock().AddSeconds(p.duration);
            return null;
        }

        private JObject GameConf(JObject req)
        {
            JArray insterAds = new JArray();
            for (int id = 1; id <= 10; id++)
            {
                insterAds.Add(new JObject { ["id"] = id, ["delay"] = conf["insert_ad_delay"], ["rate"] = conf["insert_ad_rate"] });
            }
            JObject fullAds = new JObject
            {
                ["normal_reward"] = new JObject { ["max"] = 2, ["delay"] = 0 },
                ["restart"] = new JObject { ["rate"] = 0, ["delay"] = 0 },
                ["restart_over"] = new JObject { ["rate"] = 0, ["delay"] = 0 }
            };
            return new JObject
            {
                ["pre_load_stage"] = 2,
                ["full_video_duration"] = 40f,
                ["show_protocol"] = 1,
                ["disagree_protocol_exit"] = 0,
                ["is_open_install_permission"] = 0,
                ["withdraw_stage"] = 5,
                ["full_video_step_stage"] = 0,
                ["reward_help"] = conf["reward_help"],
                ["prestore_level"] = 1,
                ["is_approve"] = 0,
                ["ts"] = UnixTime(clock()),
                ["file_name"] = req["channel"] + "_" + req["version_code"] + ".json",
                ["full_ad_conf"] = fullAds.ToString(Formatting.None),
                ["pool_gold_ids"] = new JArray(redPackets.Select(p => p.id)),
                ["inster_ad_conf"] = new JObject { ["data"] = insterAds }.ToString(Formatting.None)
            };
        }

        private JObject GameInfo()
        {
            bool showTasks = (bool)conf["show_task_pages"];
            JObject insert = new JObject
            {
                ["id"] = insertPacket.id,
                ["total_red_packet"] = insertPacket.times,
                ["remainder_red_packet"] = insertPacket.timesLeft,
                ["duration"] = insertPacket.duration,
                ["left_seconds"] = LeftSeconds(insertPacket),
                ["reward"] = new JObject { ["gold"] = insertPacket.gold }
            };
            return new JObject
            {
                ["ts"] = UnixTime(clock()),
                ["amount"] = (float)Balance() / exchangeRate,
                ["help_count"] = helpCount,
                ["is_new_user"] = stage == 1 ? 1 : 0,
                ["stage"] = stage,
                ["total_gold"] = totalGold,
                ["used_gold"] = usedGold,
                ["total_coupon"] = totalCoupon,
                ["used_coupon"] = 0,
                ["show_xianwan"] = showTasks,
                ["show_mgxq"] = showTasks,
                ["show_cpd"] = showTasks,
                ["show_doudou"] = showTasks,
                ["instl_red_packets"] = new JArray(insert),
                ["badges"] = new JArray(),
                ["red_packets"] = new JArray(redPackets.Select(p => new JObject { ["id"] = p.id, ["left_seconds"] = LeftSeconds(p), ["duration"] = p.duration })),
                ["total_diamond"] = 0,
                ["used_diamond"] = 0,
                ["level"] = stage,
                ["max_level"] = stage,
                ["yesterday_pool_gold"] = yesterdayPoolGold,
                ["today_pool_gold"] = todayPoolGold,
                ["max_pool_gold"] = poolGoldMax,
                ["show_instl"] = insertPacket.timesLeft > 0,
                ["fly_box_left_time"] = 0,
                ["game_state"] = 0,
                ["props"] = new JArray(new JObject { ["propsId"] = 1, ["count"] = helpCount }),
                ["score"] = 0,
                ["level_conf"] = new JObject { ["score"] = 0 }
            };
        }

        private static int StageId(int s)
        {
            return 10000 + s;
        }

        /// <summary>Stage s plays map n = ((s - 1) % N) + 1 of the N maps in the data bundle, named by row n of levelData.</summary>
        private JObject StageList(int startStage)
        {
            string dataDir = Path.Combine(bundleRoot, "data");
            string[] rows = File.ReadAllText(Path.Combine(dataDir, "levelData.txt")).Split('\n');
            int maps = Directory.GetFiles(dataDir, "mapData-*.json").Length;
            JArray stages = new JArray();
            for (int s = startStage; s < startStage + STAGES_PER_LIST; s++)
            {
                int n = (s - 1) % maps + 1;
                string[] row = rows[n].TrimEnd('\r').Split('\t');
                stages.Add(new JObject
                {
                    ["id"] = StageId(s),
                    ["stage"] = s,
                    ["name"] = row[1],
                    ["res_name"] = "Model" + n,
                    ["res_path"] = row[3],
                    ["suction"] = int.Parse(row[4]),
                    ["weigh"] = s - startStage + 1
                });
            }
            return new JObject { ["res_url"] = bundleRoot, ["stages"] = stages };
        }

        private JObject StageSuccess(int id, int s)
        {
            if (s != stage || id != StageId(s))
            {
                return Fail("关卡信息有误，请重新进入游戏");
            }
            stage++;
            pendingGold = (int)conf["level_gold"];
            return Ok(new JObject { ["gold"] = pendingGold, ["pos"] = "stage_success", ["ad_count"] = adCount });
        }

        /// <summary>mode 0 free, 1 after an ad (raised, uses one ad_count), 2 closed (nothing).</summary>
        private JObject StageBaseReward(int mode)
        {
            if (pendingGold < 0)
            {
                return Fail("没有可领取的通关奖励");
            }
            if (mode == 1 && adCount <= 0)
            {
                return Fail("观看视频次数已用完，请明日再试");
            }
            int rate = (int)conf["ad_reward_rate"];
            JObject reward = Reward(mode == 0 ? pendingGold : mode == 1 ? pendingGold * rate : 0, "通关奖励");
            if (mode == 1)
            {
                adCount--;
                reward["pre_reward"] = pendingGold;
                reward["incr_rate"] = (rate - 1) * 100;
            }
            pendingGold = -1;
            return Ok(new JObject { ["reward"] = reward, ["user_info"] = GameInfo() });
        }

        private JObject ItemUse()
        {
            if (helpCount <= 0)
            {
                return Fail("提示次数不足");
            }
            helpCount--;
            return Ok(GameInfo());
        }

        /// <summary>mode 0 buys one hint with gold, mode 1 gives reward_help hints for an ad.</summary>
        private JObject ItemAdd(int mode)
        {
            if (mode == 0)
            {
                int price = (int)conf["help_price"];
                if (Balance() < price)
                {
                    return Fail("金币不足");
                }
                AddGold(-price, "购买提示");
                helpCount++;
            }
            else
            {
                helpCount += (int)conf["reward_help"];
            }
            return Ok(GameInfo());
        }

        private JArray SignList()
        {
            return new JArray(Enumerable.Range(1, 7).Select(day => new JObject
            {
                ["day"] = day,
                ["coupon"] = conf["sign_coupons"][day - 1],
                ["gold"] = conf["sign_gold"][day - 1],
                ["status"] = day <= signDays
            }));
        }

        private int SignAdsLeft()
        {
            return lastSignDay == today ? 0 : (int)conf["sign_ads"] - signAdsToday;
        }

        private JObject SignInfo()
        {
            return new JObject { ["ad_count"] = conf["sign_ads"], ["remainder_ad_count"] = SignAdsLeft(), ["sign_list"] = SignList() };
        }

        /// <summary>Each call is one watched ad; the last of today's ads signs the day and pays its reward.</summary>
        private JObject SignSave(int day)
        {
            if (SignAdsLeft() == 0)
            {
                return Fail("今日已签到，明天再来吧");
            }
            if (day != signDays + 1)
            {
                return Fail("签到日期有误");
            }
            signAdsToday++;
            JObject reward = new JObject { ["gold"] = 0, ["pool_gold"] = 0, ["coupon"] = 0, ["pre_reward"] = 0, ["incr_rate"] = 0 };
            if (SignAdsLeft() == 0)
            {
                lastSignDay = today;
                signDays++;
                reward = Reward((int)conf["sign_gold"][day - 1], "签到奖励");
                reward["coupon"] = (int)conf["sign_coupons"][day - 1];
                totalCoupon += (int)reward["coupon"];
            }
            JObject data = SignInfo();
            data["user_info"] = GameInfo();
            data["reward"] = reward;
            return Ok(data);
        }

        private JObject RedPacketReceive(int id)
        {
            RedPacket p = redPackets.FirstOrDefault(r => r.id == id);
            string refusal = ClaimRefusal(p);
            if (refusal != null)
            {
                return Fail(refusal);
            }
            return Ok(new JObject { ["reward"] = Reward(p.gold, "定时红包"), ["user_info"] = GameInfo() });
        }

        private JObject InsertRedPacketReceive(int id)
        {
            string refusal = ClaimRefusal(id == insertPacket.id ? insertPacket : null);
            if (refusal != null)
            {
                return Fail(refusal);
            }
            AddGold(insertPacket.gold, "插屏红包");
            return Ok(new JObject { ["reward"] = new JObject { ["gold"] = insertPacket.gold }, ["game"] = GameInfo() });
        }

        /// <summary>While yesterday's pool is unclaimed it is the one shown and claimable; else today's pool fills.</summary>
        private JObject PoolGoldInfo()
        {
            bool free = yesterdayPoolGold > 0;
            return new JObject
            {
                ["total_gold"] = Balance(),
                ["pool_gold"] = free ? yesterdayPoolGold : todayPoolGold,
                ["pool_gold_max"] = poolGoldMax,
                ["scale_count"] = scaleCount,
                ["free_collection"] = free
            };
        }

        private JObject PoolGoldReceive()
        {
            int gold = yesterdayPoolGold;
            if (gold <= 0)
            {
                return Fail("暂无可领取的金币");
            }
            yesterdayPoolGold = 0;
            AddGold(gold, "存钱罐");
            return Ok(new JObject { ["gold"] = gold, ["pool_gold_info"] = PoolGoldInfo() });
        }

        private JObject PoolGoldScale()
        {
            if (scaleCount <= 0)
            {
                return Fail("今日扩容次数已用完");
            }
            scaleCount--;
            poolGoldMax += (int)conf["pool_scale"];
            return Ok(new JObject
            {
                ["gold"] = Balance(),
                ["pool_gold"] = todayPoolGold,
                ["today_pool_gold"] = todayPoolGold,
                ["pool_gold_max"] = poolGoldMax,
                ["scale_count"] = scaleCount
            });
        }

        private JObject PayInfo()
        {
            return new JObject
            {
                ["list"] = new JArray(conf["pay_amounts"].Select((a, i) => new JObject
                {
                    ["id"] = i + 1,
                    ["gold"] = (int)((float)a * exchangeRate),
                    ["amount"] = a,
                    ["desc"] = (float)a + "元"
                })),
                ["day_times"] = conf["pay_day_times"],
                ["amount"] = (float)Balance() / exchangeRate,
                ["gold"] = Balance(),
                ["exchange_rate"] = exchangeRate,
                ["desc"] = exchangeRate + "金币=1元"
            };
        }

        /// <summary>Rows of a 1-based page, newest first; a page past the end is empty.</summary>
        private static JArray Page(List<JObject> rows, int page)
        {
            return new JArray(rows.Skip((page - 1) * PAGE_SIZE).Take(PAGE_SIZE));
        }
    }
}
