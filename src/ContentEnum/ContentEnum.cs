/*
 * Defines two enums: how public a piece of content is, and which kind of content or page area it
 * belongs to. Each member carries a System.ComponentModel Description attribute holding its
 * display text, which code can read through reflection, for example with TypeDescriptor or
 * GetCustomAttribute. The integer values are set explicitly and run without gaps, 0 to 2 and 0 to
 * 23, so they can be stored as plain numbers. Changing a value changes the meaning of numbers
 * already stored.
 */
using System.ComponentModel;

namespace Ralrotix.Utility.ContentEnum
{
    /// <summary>
    /// 内容公开级别
    /// </summary>
    public enum ContentPublicEnum
    {
        [Description( "完全私密" )]
        Hide = 0,
        [Description( "对好友开放" )]
        Friend = 1,
        [Description( "对所有人开放" )]
        Public = 2,
    }
    /// <summary>
    /// 内容类型
    /// </summary>
    public enum ContentTypeEnum
    {
        [Description( "数据分享" )]
        DataSharing = 0,
        [Description( "转载的数据分享" )]
        ReservedDataSharing = 1,
        [Description( "日志" )]
        Diary = 2,
        [Description( "转载的日志" )]
        ReservedDiary = 3,
        [Description( "渠道地图信息" )]
        Map = 4,
        [Description( "专家答疑" )]
        QA = 5,
        [Description( "转载的专家答疑" )]
        ReservedQA = 6,
        [Description( "每日一数" )]
        DayNumber = 7,
        [Description( "调查" )]
        SimpleSurvey = 8,
        [Description( "微博" )]
        WeiBo = 9,
        [Description( "转载的微博" )]
        ReservedWeiBo = 10,
        [Description( "评论回复" )]
        CommentReply = 11,
        [Description( "标签" )]
        Tag = 12,
        [Description( "首页" )]
        Home = 13,
        [Description( "好友日志" )]
        FriendLog = 14,
        [Description( "人脉" )]
        Friend = 15,
        [Description( "用户信息" )]
        Info = 16,
        [Description( "用户积分" )]
        UserPoint = 17,
        [Description( "登录" )]
        Login = 18,
        [Description( "注册" )]
        Register = 19,
        [Description( "其它" )]
        Other = 20,
        [Description( "文章" )]
        Article = 21,
        [Description( "视频" )]
        Video = 22,
        [Description( "广告" )]
        Advertise = 23,
    }
}
