/// <summary>
/// The names, lower-cased, are the TB_STRING column names and the "lang" sent to the server.
/// </summary>
public enum SupportLanguage
{
    kr,
    en,
    jp,
    cn,
    tw,
    vn,
    th,
    ru,
    id,
    es,
    pt,
    de,
    tr,
    hi,
}
