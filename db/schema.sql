CREATE TABLE Users (
    UserID serial PRIMARY KEY,
    NickName text,
    Email text,
    ContactEmail text,
    RealName text,
    IDNumber text,
    Address text,
    RegisterTime timestamp NOT NULL DEFAULT now(),
    Authenticated boolean NOT NULL DEFAULT false
);

CREATE TABLE UserAuthenticationInfo (
    UserID int PRIMARY KEY REFERENCES Users,
    UserName text,
    IDNumber text,
    Address text,
    MSN text,
    Phone text,
    QQ text,
    Note text,
    CreatedBy text,
    CreatedTime timestamp,
    LastUpdatedBy text,
    LastUpdatedTime timestamp
);

CREATE TABLE Administrators (
    ID serial PRIMARY KEY,
    LoginName text NOT NULL UNIQUE
);

CREATE TABLE OperationalTransaction (
    ID serial PRIMARY KEY,
    LoginName text,
    OperationType text,
    OperationDescription text,
    OperationResult text,
    CreatedBy text,
    CreateTime timestamp
);

CREATE TABLE Message (
    ID serial PRIMARY KEY,
    FromID int,
    ToID int REFERENCES Users,
    Content text,
    MsgCategory text,
    Status text,
    ProposalId int,
    CreatedBy text,
    CreatedTime timestamp
);

INSERT INTO Administrators (LoginName) VALUES ('admin');
