using System;
using System.Collections.Generic;
using System.Linq;
using DriverApp.Domain;

namespace DriverApp.Services.Api.Dto
{
    public class DriverActivity
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Both order ids are nullable. Only ImOrderId reaches ActivityDetails, as Guid.Empty when
        /// absent.
        /// </summary>
        public Guid? OrderId { get; set; }

        public Guid? ImOrderId { get; set; }

        public JobActivityType JobActivityType { get; set; }

        public JobType JobType { get; set; }

        public ActivityStatus Status { get; set; }

        public bool IsPriority { get; set; }

        public string CustomerName { get; set; }

        public string DetailDescription { get; set; }

        /// <summary>
        /// A free string, not the CauseType enum. AsActivityDetails copies it unchanged.
        /// </summary>
        public string CauseType { get; set; }

        public DateTime? ExecuteBefore { get; set; }

        public DateTime? ReportedAt { get; set; }

        public bool HasInterimLocation { get; set; }

        public OrderLocation ActivityLocation { get; set; }

        public OrderLocation Destination { get; set; }

        public List<OrderLocation> InterimLocations { get; set; }

        public List<ContactInfo> Contacts { get; set; }

        public List<LinkedOrder> LinkedOrders { get; set; }

        public ImDetails ImDetails { get; set; }

        public Signature Signature { get; set; }

        public Damage Damage { get; set; }

        /// <summary>
        /// This V2 object is what AsActivityDetails stores as VehicleDetails.
        /// </summary>
        public VehicleDetails VehicleDetailsV2 { get; set; }

        public PersonDetails DriverDetails { get; set; }

        public InsuranceDetails InsuranceDetails { get; set; }

        public string InsuranceCompanyName { get; set; }

        public string InsuranceCompanyLabel { get; set; }

        public Checklist Checklist { get; set; }

        public List<Attachment> Attachments { get; set; }

        public List<Comment> Comments { get; set; }
    }

    public class Attachment
    {
        public string ClientFileName { get; set; }

        public string ContentType { get; set; }

        public DateTime CreatedAt { get; set; }

        public Guid DocumentId { get; set; }

        public DocumentType DocumentType { get; set; }

        public long FileSizeInBytes { get; set; }
    }

    public class Comment
    {
        public Guid CommentId { get; set; }

        public CommentType CommentType { get; set; }

        public DateTime CreatedAt { get; set; }

        public string Identifier { get; set; }

        public string Text { get; set; }

        public string Username { get; set; }
    }

    public static class DriverActivityExtensions
    {
        public static ActivityDetails AsActivityDetails(this DriverActivity activity)
        {
            // A null activity gives null, so callers can chain the result of a failed lookup.
            if (activity == null)
            {
                return null;
            }

            // A non-null Contacts list is handed over as the same list object, so adding to one
            // shows in the other. Only a null list is replaced with a new empty one.
            return new ActivityDetails
            {
                Id = activity.Id,
                ActivityLocation = activity.ActivityLocation?.AsOrderLocation(),
                ActivityType = activity.JobActivityType,
                Contacts = activity.Contacts ?? new List<ContactInfo>(),
                CustomerName = activity.CustomerName,
                Damage = activity.Damage,
                Destination = activity.Destination?.AsOrderLocation(),
                DetailDescription = activity.DetailDescription,
                ExecuteBefore = activity.ExecuteBefore,
                HasInterimLocation = activity.HasInterimLocation,
                ImDetails = activity.ImDetails?.AsImDetails(),
                ImOrderId = activity.ImOrderId ?? Guid.Empty,
                InsuranceCompanyName = activity.InsuranceCompanyName,
                InsuranceCompanyLabel = activity.InsuranceCompanyLabel,
                InterimLocations = activity.InterimLocations?.Select(x => x.AsOrderLocation()).ToList() ?? new List<Domain.OrderLocation>(),
                IsPriority = activity.IsPriority,
                JobType = activity.JobType,
                ReportedAt = activity.ReportedAt,
                Signature = activity.Signature?.AsSignature(),
                Status = activity.Status,
                LinkedOrders = activity.LinkedOrders?.Select(x => x.AsLinkedOrder()).ToList() ?? new List<Domain.LinkedOrder>(),
                VehicleDetails = activity.VehicleDetailsV2,
                CauseType = activity.CauseType
            };
        }

        /// <summary>
        /// Copies each attachment's six fields into a new array. Unlike the null-tolerant
        /// AsActivityDetails, a null sequence throws here.
        /// </summary>
        public static Domain.Attachment[] ToDomainModels(this IEnumerable<Attachment> attachments)
        {
            return attachments.Select(x => new Domain.Attachment
            {
                ClientFileName = x.ClientFileName,
                ContentType = x.ContentType,
                CreatedAt = x.CreatedAt,
                DocumentId = x.DocumentId,
                DocumentType = x.DocumentType,
                FileSizeInBytes = x.FileSizeInBytes
            }).ToArray();
        }

        /// <summary>
        /// Same pattern for comments, producing a new array with all six fields copied. The two
        /// overloads are told apart by element type.
        /// </summary>
        public static Domain.Comment[] ToDomainModels(this IEnumerable<Comment> comments)
        {
            return comments.Select(x => new Domain.Comment
            {
                CommentId = x.CommentId,
                CommentType = x.CommentType,
                CreatedAt = x.CreatedAt,
                Identifier = x.Identifier,
                Text = x.Text,
                Username = x.Username
            }).ToArray();
        }
    }
}
