/*
 * Reply listing stage entries, each with ids, a name, a resource name and path, suction and weigh,
 * plus one top-level res_url string.
 */
using UnityEngine;

public class LevelListS2C
{
    public class StagesItem
    {
        public int id;
        public int stage;
        public string name;
        public string res_name;
        public string res_path;
        public int suction;
        public int weigh;
    }

    public string res_url;
    public StagesItem[] stages;
}
