/*
 * Login progress messages numbered 0 to 7 in declared order from GET_SERVER_INFO_SUCCESS = 0;
 * inserting a member shifts every later value.
 */
using System.Runtime.CompilerServices;

/**
 * 定义游戏登录过程中的日志信息枚举
 */
public enum LOGIN_MSG
{
    GET_SERVER_INFO_SUCCESS = 0,
    OPEN_CREATE_CHAR_PANEL,
    LOGIN_USERDATA_COMPLETE,

    LOGIN_ENTER_SCENE,

    LOGIN_CREATE_CHARACTER,
    LOGIN_CONNECT_LOGIN_SERVER_SUCCESS,        /*主动登录成功的信息*/
    REQ_LOGIN_GAME_SERVER,                     /*请求进行游戏登录*/
    LOGIN_GAME_SERVER_SUCCESS,                 /*游戏登录成功*/
}
