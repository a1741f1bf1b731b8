/*
 * A tab tagged with the task type that HudTask matches against panels.
 */
using UnityEngine;

public class TaskTab : TabBase
{
    public TaskType TaskType;
}
