/*
 * Returns the collected wizard answers as a read-only collection.
 */
using System.Collections.Generic;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services.Interfaces.Wizard
{
    public interface IAnswerCollector
    {
        IReadOnlyCollection<Answer> GetAnswers();
    }
}
