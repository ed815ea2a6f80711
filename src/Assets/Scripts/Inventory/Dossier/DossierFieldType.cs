public enum DossierFieldType
{
    Name,
    Age,
    Occupation,
    LikePizza,
    DislikePizza,
    Allergy,
    Hobbies,
    Characteristic,
    Testimony
}
