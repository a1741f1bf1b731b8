public enum ServerUrlType
{
    /// <summary>
    /// Values are implicit from None 0 to IPHONE_CHECK_URL 13, so reordering changes the key each
    /// URL reads.
    /// </summary>
    None,                       //无
    CDN_PATH,                   //CND路径
    RESOURCE_PATH,              //服务器资源路径
    SOCKET_IP_PRD,              //生产环境Ip
    SOCKET_PORT_PRD,            //生产环境端口
    SOCKET_IP_DEV,              //开发环境Ip
    SOCKET_PORT_DEV,            //开发环境端口
    SERVER_CONTROL,             //客户端类表
    HTTP_PATH_FOR_DEV,          //开发环境HttpPath
    HTTP_PATH,                  //生产环境httpPath
    PG_COLLECT,                 //bug回收路径
    SERVER_TIME,                //服务器时间
    SERVER_TIME_TEST,
    IPHONE_CHECK_URL,           //苹果审核
}
