    /// <summary>
    /// Holds the global pause flag, which SetDefault sets to paused and the game managers read.
    /// </summary>
    public static class GameStateManager {
        static bool mIsPaused;

        public static bool isPaused {
            get { return mIsPaused; }
            set { mIsPaused = value; }
        }

        public static void SetDefault() {
            isPaused = true;
        }
    }
