/*
 * A progress update that sends add_values as a string together with task_id; the response is
 * empty.
 */
using Google.Protobuf;


// 任务进度更新
public class Tasks_UpdateRequest : SignBaseRequest
{
    public string add_values;
    //任务ID
    public int task_id;
}

public class Task_UpdateResponse : BaseResponse
{}
