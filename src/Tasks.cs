/*
 * A daily task query with no request fields; the response nests a Data object holding a list of
 * Task entries, each with task_id, status and a jagged finished_conds array.
 */
using System.Collections.Generic;
using Google.Protobuf;


// 查询每日任务
public class TasksRequest : SignBaseRequest
{

}

public class TasksResponse : BaseResponse
{
    public class Data
    {
        public List<Task> list;
        public class Task
        {
            public int status;
            //标记当前条件下完成的进度
            public int[][] finished_conds;
            public int task_id;
        }
    }

    public Data resultData;
}
