[System.Serializable]
public enum OBJ_TYPE{BIRD, BOAT, TIGER};
