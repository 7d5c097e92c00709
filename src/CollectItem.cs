/*
 * Plain data for one collection item whose id has the form "category_item"; for example, "2_4"
 * gives "2" from GetCategoryId and "4" from GetItemId.
 */
using System;

public class CollectItem
{
    public CollectItem(string id, string title, int count, string task, int currentValueProgress, int maxValueProgress)
    {
        this.id = id;
        this.title = title;
        this.count = count;
        this.task = task;
        this.currentValueProgress = currentValueProgress;
        this.maxValueProgress = maxValueProgress;
    }

    public string id { get; set; }
    public string title { get; set; }
    public int count { get; set; }
    public string task { get; set; }
    public int currentValueProgress { get; set; }
    public int maxValueProgress { get; set; }

    public string GetCategoryId()
    {
        return id.Split('_')[0];
    }

    public string GetItemId()
    {
        // An id without an underscore makes this index throw IndexOutOfRangeException.
        return id.Split('_')[1];
    }
}
