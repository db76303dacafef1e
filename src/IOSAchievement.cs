    /// <summary>
    /// Pairs an achievement id string with whether it is completed.
    /// </summary>
    class IOSAchievement
    {
        public string id;
        public bool completed;
    };
