/*
 * Defines two ways of reading depth-view sources: separate readers, or one multi-source reader.
 */
using UnityEngine;

public enum DepthViewMode
{
    SeparateSourceReaders,
    MultiSourceReader
}
