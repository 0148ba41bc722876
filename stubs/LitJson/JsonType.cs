// LitJson replacement for the game's scripts: written from their calls; parsing handed on to System.Text.Json.
// JsonType: the kind of value a JsonData node holds.

namespace LitJson
{
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }
}
