/// <summary>
/// 定义文件：记录常量信息
/// </summary>
public static class Define
{
    /// <summary>
    /// Z depth of the map layer. It is never initialised here, so it stays at 0 unless something
    /// assigns it at runtime.
    /// </summary>
    public static float MapZ;

    /// <summary>
    /// 屏幕的宽度
    /// </summary>
    public static int ScreenX = 1280;
    /// <summary>
    /// 屏幕的高度
    /// </summary>
    public static int ScreenY = 720;

    /// <summary>
    /// 边长
    /// </summary>
    public static int BaseLength = 80;
    /// <summary>
    /// 对角线长
    /// </summary>
    public static int DiagonalLength = 1468;

    /// <summary>
    /// 最大横向个数计数
    /// </summary>
    public static int MapGridX = 13;
    /// <summary>
    /// 最大纵向个数计数
    /// </summary>
    public static int MapGridY = 7;

    /// <summary>
    /// 横向黑边长
    /// </summary>
    public static int BorderLengthX = 120;
    /// <summary>
    /// 纵向黑边长
    /// </summary>
    public static int BorderLengthY = 80;

    /// <summary>
    /// 关卡个数
    /// </summary>
    public static int LevelCount = 20;
    /// <summary>
    /// 初始钻石数量
    /// </summary>
    public static int InitialDiamonds = 100;
    /// <summary>
    /// 初始生命值
    /// </summary>
    public static int InitialHearts = 5;
    /// <summary>
    /// 初始技能卡个数
    /// </summary>
    public static int InitialSkills = 2;
    /// <summary>
    /// 敌人血条的停留时间
    /// </summary>
    public static int BloodBarStaySeconds = 3;

    /// <summary>
    /// 最大金币数
    /// </summary>
    public static int MaxCoins = 999999999;
    /// <summary>
    /// 最大钻石数
    /// </summary>
    public static int MaxDiamonds = 999999999;
    /// <summary>
    /// 最大生命值
    /// </summary>
    public static int MaxHearts = 5;
    /// <summary>
    /// 最大经验
    /// </summary>
    public static int MaxEXP = 999999;
    /// <summary>
    /// 最多技能卡个数
    /// </summary>
    public static int MaxSkills = 99;

    /// <summary>
    /// 保存数据的间隔时间（秒）
    /// </summary>
    public static int SaveIntervalSeconds = 5;
    /// <summary>
    /// 回复生命值的间隔时间（秒）
    /// </summary>
    public static int RecoverHeartIntervalSeconds = 600;

    /// <summary>
    /// 路的Z值
    /// </summary>
    public static float RoadZ = -1f;
    /// <summary>
    /// 帐篷的Z值
    /// </summary>
    public static float CultureZ = -1f;
    /// <summary>
    /// Function的Z值
    /// </summary>
    public static float Function = -1f;
    /// <summary>
    /// 塔的Z值
    /// </summary>
    public static float TowerZ = -2f;
    /// <summary>
    /// U的Z值
    /// </summary>
    public static float AvatarZ = -2.1f;
    /// <summary>
    /// 敌人的Z值
    /// </summary>
    public static float EnemyZ = -3f;
    /// <summary>
    /// debuff图标的Z值
    /// </summary>
    public static float DebuffFloatZ = -0.1f;
    /// <summary>
    /// buff图标的Z值
    /// </summary>
    public static float BuffFloatZ = -0.1f;
    /// <summary>
    /// bullet的Z值
    /// </summary>
    public static float BulletZ = -5f;
    /// <summary>
    /// POPUP类型UI的Z值
    /// </summary>
    public static float PopupUIZ = -6f;
    /// <summary>
    /// 游戏中常用的UI的Z值
    /// </summary>
    public static float SceneUIZ = -7f;
    /// <summary>
    /// 攻击范围的Z值
    /// </summary>
    public static float RangeSpriteZ = 3f;
    /// <summary>
    /// 攻击范围浮起时的Z值
    /// </summary>
    public static float RangeSpriteFloatZ = 0.1f;
    /// <summary>
    /// U阴影的Z值
    /// </summary>
    public static float AvatarShadowZ = -6f;
    /// <summary>
    /// 技能范围的Z值
    /// </summary>
    public static float SkillZ = -5.5f;

    /// <summary>
    /// 血条相对目标的固定Z差
    /// </summary>
    public static float BloodBarFromTargetZ = -0.1f;
    /// <summary>
    /// 选中标记相对血条的固定Y差
    /// </summary>
    public static float SelectedTagFromBloodBarY = 30f;

    /// <summary>
    /// 等待时移动U必须要超过的距离
    /// </summary>
    public static int MoveAvatarCheckDistance = 40;
    /// <summary>
    /// 技能使用时的阴影长度
    /// </summary>
    public static int SkillCoolingDownMaskLength = 58;

    /// <summary>
    /// U说明图：柴狗名字
    /// </summary>
    public static string AvatarPadDogName = "菜刀_81.30_40-15";
    /// <summary>
    /// U说明图：柴兔名字
    /// </summary>
    public static string AvatarPadRabbitName = "闯堂兔_81.30_40-15";
    /// <summary>
    /// U说明图：快图片
    /// </summary>
    public static string AvatarPadSpeedFast = "快_28.28_14.14";
    /// <summary>
    /// U说明图：慢图片
    /// </summary>
    public static string AvatarPadSpeedSlow = "慢_28.28_14.14";
    /// <summary>
    /// U说明图：柴狗文本
    /// </summary>
    public static string AvatarPadDogText = "狗说明_389.88_194-44";
    /// <summary>
    /// U说明图：柴兔文本
    /// </summary>
    public static string AvatarPadRabbitText = "兔子说明_389.88_194-44";
    /// <summary>
    /// U说明图：柴狗技能1
    /// </summary>
    public static string AvatarPadDogSkill1 = "提升炮攻击_74.74_37-37";
    /// <summary>
    /// U说明图：柴狗技能2
    /// </summary>
    public static string AvatarPadDogSkill2 = "提菜刀攻击_74.74_37-37";
    /// <summary>
    /// U说明图：柴兔技能1
    /// </summary>
    public static string AvatarPadRabbitSkill1 = "恢复HP_74.74_37-37";
    /// <summary>
    /// U说明图：柴兔技能2
    /// </summary>
    public static string AvatarPadRabbitSkill2 = "停止移动_74.74_37-37";

    /// <summary>
    /// 课程的个数
    /// </summary>
    public static int ClassLessonCount = 12;
    /// <summary>
    /// 每一课图像的字符串格式
    /// 文字{0}_465.25_232-12
    /// </summary>
    public static string ClassLessonSprite = "文字{0}_465.25_232-12";

    /// <summary>
    /// 按照时间来赢却被杀死时的原因图，杀死敌人
    /// </summary>
    public static string KillEnemyFailedSprite = "失败原因3_512.34_256-17";
    /// <summary>
    /// 按照时间来赢却被杀死时的原因图，时间耗尽
    /// </summary>
    public static string TimeFailedSprite = "失败原因2_512.34_256-17";
    /// <summary>
    /// 按照时间来赢却被杀死时的原因图，破除帐篷
    /// </summary>
    public static string DestoryCultureFailedSprite = "失败原因1_512.34_256-17";

    /// <summary>
    /// 大地图关卡LMode说明图：按杀死敌人方式赢
    /// </summary>
    public static string LevelModeKillEnemySprite = "大地图关卡普通按钮_67.55_33-27";
    /// <summary>
    /// 大地图关卡LMode说明图：按破除帐篷方式赢
    /// </summary>
    public static string LevelModeDestoryCultureSprite = "大地图关卡拆帐篷按钮_67.55_33-27";
    /// <summary>
    /// 大地图关卡LMode说明图：按时间方式赢
    /// </summary>
    public static string LevelModeTimeSprite = "大地图关卡倒计时按钮_67.55_33-27";

    /// <summary>
    /// 大地图关卡Award说明：金色
    /// </summary>
    public static string LevelAwardGoldSprite = "大地图关卡金色按钮_67.55_33-27";
    /// <summary>
    /// 大地图关卡Award说明：银色
    /// </summary>
    public static string LevelAwardSilverSprite = "大地图关卡银色按钮_67.55_33-27";
    /// <summary>
    /// 大地图关卡Award说明：铜色
    /// </summary>
    public static string LevelAwardCopperSprite = "大地图关卡铜色按钮_67.55_33-27";

    /// <summary>
    /// 下一关按钮：LOGO
    /// </summary>
    public static string LevelEndNextLevelLogo = "继续游戏_49.46_24-23";
    /// <summary>
    /// 下一关按钮：文字
    /// </summary>
    public static string LevelEndNextLevelText = "下一关_85.32_42-16";

    /// <summary>
    /// 重玩按钮：LOGO
    /// </summary>
    public static string LevelEndRetryLogo = "重新开始_49.46_24-23";
    /// <summary>
    /// 重玩按钮：文本
    /// </summary>
    public static string LevelEndRetryText = "再玩一次_112.33_56-16";

    /// <summary>
    /// 每日奖励图片，奖励钻石
    /// </summary>
    public static string DailyRewardItemDiamond = "奖励钻石_113.146_56-73";
    /// <summary>
    /// 每日奖励图片，奖励能量补给
    /// </summary>
    public static string DailyRewardItemSupplyEnergy = "奖励能量补给_113.146_56-73";
    /// <summary>
    /// 每日奖励图片，奖励极速攻击
    /// </summary>
    public static string DailyRewardItemFastAttack = "奖励极速攻击_113.146_56-73";
    /// <summary>
    /// 每日奖励图片，奖励全屏静止
    /// </summary>
    public static string DailyRewardItemStopEnemy = "奖励全屏静止_113.146_56-73";
    /// <summary>
    /// 每日奖励图片，奖励豪气冲天
    /// </summary>
    public static string DailyRewardItemDamageUp = "奖励豪气冲天_113.146_56-73";

    /// <summary>
    /// 消息获得必杀技特效：能量补给
    /// </summary>
    public static string IncomeSupplyEnergy = "获得必杀技特效HP_80.36_40-18";
    /// <summary>
    /// 消息获得必杀技特效：全屏静止
    /// </summary>
    public static string IncomeStopEnemy = "获得必杀技特效停止_80.36_40-18";
    /// <summary>
    /// 消息获得必杀技特效：极速攻击
    /// </summary>
    public static string IncomeFastAttack = "获得必杀技特效火力_80.36_40-18";
    /// <summary>
    /// 消息获得必杀技特效：豪气冲天
    /// </summary>
    public static string IncomeDamageUp = "获得必杀技特效菜刀_80.36_40-18";

    /// <summary>
    /// 图鉴：只显示背景
    /// </summary>
    public static string TowerPadEmpty = "帮助图鉴不可点击_113.113.56-56";
    /// <summary>
    /// 图鉴：正常的背景图
    /// </summary>
    public static string TowerPad = "帮助图鉴底板_113.113.56-56";
    /// <summary>
    /// 图鉴：二级问号
    /// </summary>
    public static string TowerLogoEmpty = "问号标示_43.58_21-29";

    /// <summary>
    /// 支付中文字
    /// </summary>
    public static string Paying = "支付中文字_243.36_121-18";

    /// <summary>
    /// 登录失败
    /// </summary>
    public static string LoginFailed = "登录失败_131.94_65-47";
    /// <summary>
    /// 支付失败
    /// </summary>
    public static string PayFailed = "支付失败_131.94_65-47";
    /// <summary>
    /// 支付成功
    /// </summary>
    public static string PaySuccess = "支付成功_131.94_65-47";

    /// <summary>
    /// 支付Notice的地址
    /// </summary>
    public static string PayNoticeUrl = "http://203.0.113.10/PayServer/Payment.ashx";
    /// <summary>
    /// 支付状态获取的地址
    /// </summary>
    public static string PayCheckUrl = "http://203.0.113.10/PayServer/CheckPayment.ashx";
    /// <summary>
    /// 总共等待支付交易完成的时间
    /// </summary>
    public static int PaymentWaitTotalSeconds = 90;
    /// <summary>
    /// 发送获取支付状态请求的间隔时间
    /// </summary>
    public static int PaymentWaitIntervalSeconds = 15;

    /// <summary>
    /// 钻石编号
    /// </summary>
    public static string DiamandID = "Diamond";
    /// <summary>
    /// 钻石名称
    /// </summary>
    public static string DiamandName = "钻石";
    /// <summary>
    /// 钻石说明
    /// </summary>
    public static string DiamandDescription = "Diamond";
}
